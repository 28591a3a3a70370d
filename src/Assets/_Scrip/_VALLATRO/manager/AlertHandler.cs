/*
 * 弹窗接口
 * 由AlertManager打开和关闭
 */
public interface AlertHandler
{
    //显示弹窗(参数由打开者传入)
    void F_ShowAlert(string Parameter);

    //关闭弹窗(DiamondBonus_Pre、MoveBarMniGame_pre、MoveBarWinStep_Pre没有写, 默认不做事)
    void F_ClosedAlert() { }
}
