using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/*
 * 中奖线配置
 * Config/RuleInfo.xml: <root><rule id="线号" info="每列图标的位置, 逗号分隔"/></root>
 * 位置编号: 列*每列图标数+行(行0在最下)
 */
public class RuleInfoConfig
{
    //线号->位置
    private Dictionary<int, string> m_RuleDic = new Dictionary<int, string>();

    public void F_LoadConfig()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(Resources.Load<TextAsset>("Config/RuleInfo").text);
        foreach (XmlNode node in doc.SelectNodes("root/rule"))
        {
            m_RuleDic[int.Parse(node.Attributes["id"].Value)] = node.Attributes["info"].Value;
        }
    }

    public string F_GetRuleInfoById(int ruleId)
    {
        return m_RuleDic[ruleId];
    }
}
