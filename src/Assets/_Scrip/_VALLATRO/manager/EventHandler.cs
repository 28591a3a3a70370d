/*
 * 消息处理接口
 * 通过EventManager注册后接收消息
 */
public interface EventHandler
{
    //处理消息
    void HandleEventMsg(EM_GAMEEVENT eventId, object Parameter1, object Parameter2);
}
