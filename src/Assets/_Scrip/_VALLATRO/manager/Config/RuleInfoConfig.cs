/*
 * 中奖线配置
 * Config/RuleInfo.xml: <root><rule id="线号" info="每列图标的位置, 逗号分隔"/></root>
 * 位置编号: 列*每列图标数+行(行0在最下)
 */
public class RuleInfoConfig : InfoConfig
{
    public void F_LoadConfig()
    {
        LoadConfig("RuleInfo", "rule", "info");
    }

    public string F_GetRuleInfoById(int ruleId)
    {
        return m_InfoDic[ruleId];
    }
}
