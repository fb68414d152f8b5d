using System;

namespace StorageManager
{
    /*For ease of coding, coding is done using director design pattern, hence changing the class initialization alone will
     * effect storage manager */
    public class StorageDirector
    {
        public void Construct(Storage s, string userid, string pass, Uri serviceid)
        {
            // Must be called before using the storage object.
            s.Initialize(userid, pass, serviceid);
        }
    }
}
