/*
 * 字符串配置
 * Config/StringInfo.xml: <root><str id="编号" text="内容"/></root>
 */
public class StringInfoConfig : InfoConfig
{
    /// <summary>
    /// Must run before any lookup; ids already loaded are overwritten by the file's values.
    /// </summary>
    public void F_LoadConfig()
    {
        LoadConfig("StringInfo", "str", "text");
    }

    //没有此编号时为空字符串
    public string F_GetStrById(int strId)
    {
        // TryGetValue avoids the KeyNotFoundException that a plain indexer would throw.
        string str;
        return m_InfoDic.TryGetValue(strId, out str) ? str : string.Empty;
    }
}
