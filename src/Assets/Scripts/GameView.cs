/*
 * 老虎机场景的视图(在Camera上), 用来判断当前是否在游戏场景
 */
public class GameView : ViewBase
{
}
