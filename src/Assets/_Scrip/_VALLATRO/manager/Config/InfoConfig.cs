/*
 * Loads one XML table from Resources into an id-to-text dictionary that subclasses read.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/*
 * 配置表
 * Config/表名.xml: <root><节点 id="编号" 属性="内容"/></root>
 */
public class InfoConfig
{
    //编号->内容
    protected Dictionary<int, string> m_InfoDic = new Dictionary<int, string>();

    protected void LoadConfig(string fileName, string nodeName, string attrName)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(Resources.Load<TextAsset>("Config/" + fileName).text);
        foreach (XmlNode node in doc.SelectNodes("root/" + nodeName))
        {
            // Ids must parse as int. A repeated id keeps the last value, and repeated loads add to
            // the same dictionary.
            m_InfoDic[int.Parse(node.Attributes["id"].Value)] = node.Attributes[attrName].Value;
        }
    }
}
