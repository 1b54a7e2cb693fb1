/*
 * Holds one record: an integer Uid, a Name and five strings R1 to R5, each kept in its own private
 * field.
 */
namespace SnapView
{
    /// <summary>
    /// Every property is virtual, so a derived class can override any getter or setter.
    /// </summary>
    public class ReadingDB
    {

        // FIELDS

        private int Uid1;
        private string Name1;
        private string R11;
        private string R21;
        private string R31;
        private string R41;
        private string R51;




        // PROPERTIES

        public virtual int Uid 
        {
            get { return Uid1; }
            // Stores any value as given, with no range or uniqueness check.
            set { Uid1 = value; }
        }
        public virtual string Name 
        {
            get { return Name1; }
            set { Name1 = value; }
        }
        public virtual string R1 
        {
            get { return R11; }
            set { R11 = value; }
        }
        public virtual string R2 
        {
            get { return R21; }
            set { R21 = value; }
        }
        public virtual string R3 
        {
            get { return R31; }
            set { R31 = value; }
        }
        public virtual string R4 
        {
            get { return R41; }
            set { R41 = value; }
        }
        public virtual string R5 
        {
            get { return R51; }
            set { R51 = value; }
        }
    }
}
