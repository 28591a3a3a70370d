using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/*
 * 字符串配置
 * Config/StringInfo.xml: <root><str id="编号" text="内容"/></root>
 */
public class StringInfoConfig
{
    //编号->内容
    private Dictionary<int, string> m_StrDic = new Dictionary<int, string>();

    public void F_LoadConfig()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(Resources.Load<TextAsset>("Config/StringInfo").text);
        foreach (XmlNode node in doc.SelectNodes("root/str"))
        {
            m_StrDic[int.Parse(node.Attributes["id"].Value)] = node.Attributes["text"].Value;
        }
    }

    //没有此编号时为空字符串
    public string F_GetStrById(int strId)
    {
        string str;
        return m_StrDic.TryGetValue(strId, out str) ? str : string.Empty;
    }
}
