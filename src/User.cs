/// <summary>
/// A robot's client as the judge server reports it.
/// </summary>
public class User
{
    public UserData m_data = new UserData();

    public class UserData
    {
        /// <summary>Robot type; 5, 6 and 7 are sentries.</summary>
        public int m_tid;
        public RobotStatus m_status = new RobotStatus();
        public ModuleStatus m_module = new ModuleStatus();
        public SubprogressData subprogressData = new SubprogressData();
    }

    public class RobotStatus
    {
        public bool connState;
        public bool survivalState;
        public int deathSubState;
    }

    /// <summary>Online flags of the UWB and shooter modules; a status of 2 or 3 is a mismatch.</summary>
    public class ModuleStatus
    {
        public bool uwb;
        public int uwbStatus;
        public int uwbNum;
        public bool bigshooterDetect;
        public int bigshooterDetectStatus;
        public bool smallshooterDetect0;
        public int smallshooterDetect0Status;
    }

    /// <summary>Restart counts of the client's helper processes.</summary>
    public class SubprogressData
    {
        public int videorecord_restart_count;
        public int marker_restart_count;
        public int daemon_restart_count;
        public int rc_restart_count;
        public int yc_restart_count;
    }
}
