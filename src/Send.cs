using System.Collections.Generic;

public delegate void MsgHandler(object[] objs);

/// <summary>
/// Messages between the game's parts, keyed by SendType.
/// </summary>
public class Send
{
    static Dictionary<SendType, MsgHandler> dicMsg = new Dictionary<SendType, MsgHandler>();

    public static void RegisterMsg(SendType type, MsgHandler handler)
    {
        MsgHandler handlers;
        dicMsg.TryGetValue(type, out handlers);
        dicMsg[type] = handlers + handler;
    }

    public static void UnregisterMsg(SendType type, MsgHandler handler)
    {
        MsgHandler handlers;
        if (dicMsg.TryGetValue(type, out handlers))
        {
            dicMsg[type] = handlers - handler;
        }
    }

    public static void SendMsg(SendType type, params object[] objs)
    {
        MsgHandler handlers;
        if (dicMsg.TryGetValue(type, out handlers) && handlers != null)
        {
            handlers(objs);
        }
    }
}
