/// <summary>
/// Hands out the ids that players, hooks, lines and resource spots carry.
/// </summary>
public class BattleMgr : Singleton<BattleMgr>
{
    int curSid = 0;

    public int GetSid()
    {
        curSid++;
        return curSid;
    }
}
