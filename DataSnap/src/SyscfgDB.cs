/*
 * Holds one configuration record as plain settable properties, each backed by a private field with
 * no validation or conversion.
 */
namespace DataSnap
{
    public class SyscfgDB
    {
        /// <summary>
        /// The nullable fields let an unset value stay null, which is distinct from 0 or false.
        /// </summary>
        private int? Startup1;
        private bool? Retry1;
        private string Name1;
        private int? Interval1;
        private bool? Idlepower1;
        private bool? Echo1;
        /// <summary>
        /// Unlike the other numeric field, Uid is not nullable, so it reads 0 until assigned.
        /// </summary>
        private int Uid1;
        private string Sysid1;

        /// <summary>
        /// Every property is virtual, so a subclass can override both accessors.
        /// </summary>
        public virtual int? Startup
        {
            get { return Startup1; }
            set { Startup1 = value; }
        }

        public virtual bool? Retry
        {
            get { return Retry1; }
            set { Retry1 = value; }
        }

        public virtual string Name
        {
            get { return Name1; }
            set { Name1 = value; }
        }

        public virtual int? Interval
        {
            get { return Interval1; }
            set { Interval1 = value; }
        }

        public virtual bool? Idlepower
        {
            get { return Idlepower1; }
            set { Idlepower1 = value; }
        }

        public virtual bool? Echo
        {
            get { return Echo1; }
            set { Echo1 = value; }
        }

        public virtual int Uid
        {
            get { return Uid1; }
            set { Uid1 = value; }
        }

        public virtual string Sysid
        {
            get { return Sysid1; }
            set { Sysid1 = value; }
        }

        /// <summary>
        /// Sets nothing, so a new instance has null in every field except Uid, which is 0.
        /// </summary>
        public SyscfgDB()
        {
        }
    }
}
