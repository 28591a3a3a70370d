/*
 * 加倍盘数据库
 */
public class RedoubleDB : DataBase
{
}
