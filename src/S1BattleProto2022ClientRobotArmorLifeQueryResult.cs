/// <summary>
/// The judge server's reply (cmd 10245) to -runearmorlife: isWindMill, robotTotalArmorNum, then
/// that many armors (moduleId, lifeState), one byte each.
/// </summary>
public class S1BattleProto2022ClientRobotArmorLifeQueryResult
{
    public byte isWindMill;
    public byte robotTotalArmorNum;
    public LifeInfo[] lifeInfos;

    public class LifeInfo
    {
        public byte moduleId;
        public byte lifeState;
    }

    public void UnPack(byte[] header, ByteBuffer buffer)
    {
        isWindMill = buffer.ReadByte();
        robotTotalArmorNum = buffer.ReadByte();
        lifeInfos = new LifeInfo[robotTotalArmorNum];
        for (int i = 0; i < robotTotalArmorNum; i++)
        {
            lifeInfos[i] = new LifeInfo { moduleId = buffer.ReadByte(), lifeState = buffer.ReadByte() };
        }
    }
}
