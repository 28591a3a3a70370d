/*
 * 弹窗接口
 * 由AlertManager打开和关闭
 */
public interface AlertHandler
{
    //显示弹窗(参数由打开者传入)
    void F_ShowAlert(string Parameter);
}
