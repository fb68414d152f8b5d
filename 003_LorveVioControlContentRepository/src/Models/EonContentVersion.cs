/*
 * Represents a four-part content version that can be compared, parsed from a dotted string,
 * printed back in that form and serialized as XML. All six comparison operators go through one
 * static comparison that ranks null below any instance. ToString output parses back with
 * ParseString.
 */
using System;
using System.Xml.Serialization;

namespace LorveVio.Control.ContentRepository.Models
{
    [XmlRoot(ElementName = "EonContentVersion", IsNullable = true)]
    public class EonContentVersion
    {
        /// <summary>
        /// Fields start at zero, which IsDefaultValue treats as unset. ParseString writes to them
        /// directly because properties cannot be passed as out arguments.
        /// </summary>
        private short _MajorRelease = 0;
        private short _MinorRelease = 0;
        private short _Revision = 0;
        private short _BuildNumber = 0;

        public short MajorRelease
        {
            get { return _MajorRelease; }
            set { _MajorRelease = value; }
        }
        public short MinorRelease
        {
            get { return _MinorRelease; }
            set { _MinorRelease = value; }
        }
        public short Revision
        {
            get { return _Revision; }
            set { _Revision = value; }
        }
        public short BuildNumber
        {
            get { return _BuildNumber; }
            set { _BuildNumber = value; }
        }

        public static bool operator <(EonContentVersion ver1, EonContentVersion ver2)
        {
            return EonContentVersion.Comparision(ver1, ver2) < 0;
        }
        public static bool operator >(EonContentVersion ver1, EonContentVersion ver2)
        {
            return EonContentVersion.Comparision(ver1, ver2) > 0;
        }
        /// <summary>
        /// Equality is by value through Comparision, so two distinct instances with the same four
        /// parts are equal, and two null references are equal too.
        /// </summary>
        public static bool operator ==(EonContentVersion ver1, EonContentVersion ver2)
        {
            return EonContentVersion.Comparision(ver1, ver2) == 0;
        }
        public static bool operator !=(EonContentVersion ver1, EonContentVersion ver2)
        {
            return !(EonContentVersion.Comparision(ver1, ver2) == 0);
        }
        public static bool operator <=(EonContentVersion ver1, EonContentVersion ver2)
        {
            return EonContentVersion.Comparision(ver1, ver2) <= 0;
        }
        public static bool operator >=(EonContentVersion ver1, EonContentVersion ver2)
        {
            return EonContentVersion.Comparision(ver1, ver2) >= 0;
        }

        public static Int32 Comparision(EonContentVersion ver1, EonContentVersion ver2)
        {
            if ((object)ver1 == null && (object)ver2 == null)
                return 0;
            if ((object)ver1 == null)
                return -1;
            if ((object)ver2 == null)
                return 1;

            // Compare Major
            if (ver1.MajorRelease < ver2.MajorRelease)
                return -1;
            if (ver1.MajorRelease > ver2.MajorRelease)
                return 1;

            // Compare Minor
            if (ver1.MinorRelease < ver2.MinorRelease)
                return -1;
            if (ver1.MinorRelease > ver2.MinorRelease)
                return 1;

            // Compare Revision
            if (ver1.Revision < ver2.Revision)
                return -1;
            if (ver1.Revision > ver2.Revision)
                return 1;

            // Compare Build Number
            if (ver1.BuildNumber < ver2.BuildNumber)
                return -1;
            if (ver1.BuildNumber > ver2.BuildNumber)
                return 1;

            // Reached only when all four parts are equal.
            return 0;
        }


        /// <summary>
        /// Succeeds only for exactly four dot-separated parts that each fit in a short (-32768 to
        /// 32767), so "1.2.3" and "1.2.3.40000" both return false. Each part may carry a sign or
        /// surrounding spaces.
        /// </summary>
        public static bool ParseString(String VersionString, out EonContentVersion version)
        {
            // version is always a new instance, even on failure. A null string throws at Trim
            // rather than returning false.
            version = new EonContentVersion();

            VersionString = VersionString.Trim();
            String[] numbers = VersionString.Split('.');
            if (numbers.Length != 4)
                return false;

            return (
                Int16.TryParse(numbers[0], out version._MajorRelease) &&
                Int16.TryParse(numbers[1], out version._MinorRelease) &&
                Int16.TryParse(numbers[2], out version._Revision) &&
                Int16.TryParse(numbers[3], out version._BuildNumber)
                );
        }

        /// <summary>
        /// Produces the exact format that ParseString accepts.
        /// </summary>
        public override string ToString()
        {
            return MajorRelease + "." + MinorRelease + "." + Revision + "." + BuildNumber;
        }

        public bool IsDefaultValue()
        {
            return _MajorRelease == 0 && _MinorRelease == 0 && _Revision == 0 && _BuildNumber == 0;
        }
    }
}
