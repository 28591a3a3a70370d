/*
 * 商店弹窗
 */
public class ShopNew2_pre : ViewBase
{
    //关闭商店
    public void F_ClosedAlert()
    {
        safeUseDB();
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }
}
