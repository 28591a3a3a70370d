/*
 * 商店弹窗
 */
public class ShopNew2_pre : ViewBase
{
    //关闭商店(看视频时商店上面已打开了广告弹窗)
    public void F_ClosedAlert()
    {
        // Runs first, while this shop view is still the open alert.
        safeUseDB();
        // The shop always closes with Cancel as its result.
        m_ControlMgr.m_AlertMgr.F_CloseAlert(gameObject, EM_AlertRetVal.Cancel);
    }
}
