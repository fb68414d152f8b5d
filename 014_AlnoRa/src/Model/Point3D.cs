/*
 * Holds a mutable 3D point of three doubles and gives it value equality. The == operator treats
 * two references to the same object, including two nulls, as equal, treats one null as unequal,
 * and otherwise compares each component exactly. != negates ==, Equals requires the exact same
 * runtime type and then defers to ==, and GetHashCode combines the component hashes so that equal
 * points hash alike.
 */
namespace AlnoRa.Model
{
    class Point3D
    {
        #region properties
        private double _X;

        private double _Y;

        private double _Z;

        /// <summary>
        /// Copies the three components from p, so p must not be null.
        /// </summary>
        public Point3D(Point3D p)
        {
            this._X = p.X;
            this._Y = p.Y;
            this._Z = p.Z;
        }

        public Point3D(double x, double y, double z)
        {
            this._X = x;
            this._Y = y;
            this._Z = z;
        }

        #endregion

        public static bool operator ==(Point3D p1, Point3D p2)
        {
            if (object.ReferenceEquals(p1, p2))
                return true;

            if ((object)p1 == null || (object)p2 == null)
                return false;

            // Exact double comparison with no tolerance, so 0.1+0.2 and 0.3 differ, and a NaN
            // component makes two distinct points unequal.
            return p1.X == p2.X && p1.Y == p2.Y && p1.Z == p2.Z;

        }

        public static bool operator !=(Point3D p1, Point3D p2)
        {
            return !(p1 == p2);
        }

        #region properties
        public double X
        {
            get { return _X; }
            set { _X = value; }
        }
        public double Y
        {
            get { return _Y; }
            set { _Y = value; }
        }

        public double Z
        {
            get { return _Z; }
            set { _Z = value; }
        }




        #endregion

        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // If parameter cannot be cast to Point return false.
            Point3D p = (Point3D)obj;
            // Return true if the fields match:
            return (this == p);
        }

        public override int GetHashCode()
        {
            // XOR does not depend on order, so (1,2,3) and (3,2,1) get the same hash code even
            // though they are unequal.
            return _X.GetHashCode() ^ _Y.GetHashCode() ^ _Z.GetHashCode();
        }
    }
}
