/*
 * 游戏公用枚举
 * 注意: 与服务器数值或int比较的枚举已写明数值
 */

//游戏消息
public enum EM_GAMEEVENT
{
    /// <summary>
    /// Members carry no explicit values, so they are numbered from 0 in declaration order. Adding
    /// or moving a member renumbers every member after it, which changes any value already stored
    /// or sent as an int.
    /// </summary>
    ActiveOk, ActiveOk2, AddCoin, AddCoinAnimEnd, AddRank, AddRankEff,
    CanSpin, ChangeIconPic, ChangeSound, CheckDayBonus, CheckPay, CheckVerOk, ClearScence,
    CollectMission, CollectMoveIcon, CollectOk, CollectSprite, DailyBar, DailyTurntable, DelayCoinsAdd,
    DiamondBonus, DiamondBonusEnd, DiamondPoint, DiamondPointEnd, DoubleGame, EndDiaMondNOtice, EndFreeSpin,
    EndFreeSpinStart, EndPlayIconAnim, EndShare, EscCloseAlert, FacebookBonusEvent, FastMode, FreeSpin,
    FreeSpinClickSpin, FreeSpinClickSpinStart, FreeSpinShowSpin, GetBagNotOK, GetBagOK, GetBuyPropResult,
    GetCardResultt, GoldChangeSpec, InviteSuccessNotOk, JackPotMissonOk, LevelUpAddCoinAinm, MissionGroupMove,
    MoneyNotEnoughAd, MultiWildSound, OneJackPot, OnlyAddCoinAdmin, OnlyAddCoinAdmin2, OnlyAddCoinAdminFloat,
    PayOver, PlayTableInfo, PlayerInfoChange, PropCoinDiamEff, PropWildAnim, PropWildEndAnim, RaceEndAddCoinAinm,
    RateUsWindow, Respin, ScenceTouchStart, ScenceTouchStop, ScenceViewRace, SelfLog, SpinEnd, SpinSound,
    SpinStop, StartSpin, StopAutoSpinOutSide, StopWinSound, TimeBar, VipInfoOk, missionInfoOk,
    /// <summary>
    /// The trailing comma is legal C# and lets a new member be appended as one line.
    /// </summary>
    slotsInfoChange, slotsInfoChangeFirst, slotsResultOk,
}

//弹窗类型
public enum EM_AlertStyle
{
    /// <summary>
    /// AlertManager loads the prefab at Resources path Alerts/ plus the member name and gives the
    /// new object that same name. Each member name must therefore match its prefab file exactly; a
    /// name with no prefab gets an empty object.
    /// </summary>
    ActiveInfo, AddProp, AllJackPotReward, BeforeBigWinEff, BigWinEff, Card, CollectMission, ContactUs,
    DailyBarBonus, DayBouns, DayBouns2, DiamondBonus, DoubleGame, DoubleJackPot, DropCollectMis, FaceBookBonus,
    FirstPurch, FiveInARow, FreeBet, FreeSpinEnd, FreeSpinTurn, Fund, GoToRate, HighRoller, JackPotBet,
    MiniGameStart, MoveBarMinigame, MoveBarWinStep, NewFreeSpin, NewVersionUpdate, NotEnoughCoinsAd,
    OneJackPotBonus, OpenNewMission, PandaAnim, PigCoins, PlayerLvUp, Quit, RaceEndIsWin, RandomActiveInfo,
    SelectFreeSpin, SendCoin, Shop, ShopPayEnd, SpecRuleShow, SpinBonus, SpinBonusNew, TimeBarBonus,
    TurntableScattar, VipInfo, WelcomeNovice, errInfo, topRankInfo,
    /// <summary>
    /// These members follow topRankInfo, so appending here keeps the earlier numbers, while
    /// inserting above would shift them.
    /// </summary>
    ReSpinStart, AboutUs, BackToLobby, InBoxInfo, RateUsGift, DailyTurntable, PlayerLevelUp,
}

//弹窗返回值
public enum EM_AlertRetVal { OK, Cancel, forgo }

//平台
public enum EM_PlatformType { Google, Amazon, Apple }

//中奖类型(0=没中奖)
public enum EM_RewardStyle { noReward = 0, goldReward, multiGoldReward, SpecialReward, goldAndSpecial }

//老虎机面板(0=默认5x3)
public enum EM_SlotPanelType { FiveToThree = 0, ThreeToFive, FourToFive, ThreeFourFiveFourThree, ThreeThreeThree }

//老虎机玩法
public enum EM_SlotsGameStyle { NoLine }

//中奖动画
public enum EM_WinRewardAnimStyle { smallWin, bigWin, megaWin, surperWin }

//中奖声音
public enum EM_WinRewardAudioStyle { none, tinyWin, smallWin, midWin }

//小游戏类型(服务器gt值; 0=默认选择)
public enum EM_MiniGameType { Selectlimit = 0, SecondSame = 1, SecondRedouble = 2, ThirdRedouble = 3, ThirdMulti = 4 }

//小游戏结束
public enum EM_MiniGameEndType { pickWin = 0, pickLoss = 1 }

//新玩法(服务器pl中的类型值)
public enum EM_NewPlayType
{
    /// <summary>
    /// Values start at 1, so 0, the default of an uninitialised field of this type, is not a named
    /// member.
    /// </summary>
    OnceJackPot = 1, TopCollectMove = 2, WalletBar = 3, GeniesCollect = 4, Respin = 5,
    /// <summary>
    /// New members here need explicit values, because an unvalued member after CollectSprite would
    /// become 10.
    /// </summary>
    DragonsBar = 6, IndiaAllJackPot = 7, OneJackPot = 8, CollectSprite = 9,
}

//播放动画的触发条件(服务器sh中的值)
public enum EM_PlayMovieTrigger { }

//全局数据键
public enum EM_GlobalKey { }

//移动条奖励(StartRewardTopCollectNum: 0=无奖励继续, 2/4=赠送freespin)
public enum EM_StartRewardTopCollectType { Continue = 0, Pause = 2, PausePlus = 4 }

//FreeSpin选择特效(V_FreeSpinSelectEffType)
public enum EM_FreeSpinSelectEffType { hideBg = 1 }

//转盘结果(V_TurntableScattarResult)
public enum EM_TurntableToSlots { resultA = 0 }

//单个奖池消息参数(AllJackPotReward发送1)
public enum EM_OneJackPotType { other = 0 }

//排行提示类型(AddRank参数: 1=bigwin 2=升级 3=freespin)
public enum EM_BigWinType { GetTopBigWinn = 1 }

//旋转声音(SpinSound参数 = 音量*10)
public enum EM_SpinSoundType { stop = 0 }

//老虎机声音(SpinSound参数 = 音量*10)
public enum EM_SlotSoundEffType { AllSoundStop = 0, BeforeBigWin = 1, BigWinLoop = 2 }

//特效开关(与int型V_Effect直接比较, 所以为常量)
public static class EM_EffType
{
    /// <summary>
    /// This is a const int rather than an enum member, so it compares with an int without a cast.
    /// Its value is compiled into each place that reads it.
    /// </summary>
    public const int Close = 0;
}

//设置按钮状态(V_Effect: 0=关)
public enum EM_SettingButState { Of = 0 }

//道具id
public enum EM_PropList { Wild = 1001, Double = 1002 }

//主题(服务器theme值, 缺省0)
public enum EM_Theme { normal = 0, Snow = 1, NewYear = 2, Love = 3 }

//活动效果(F_GetActiveEff的类型)
public enum EM_Effect { VIP = 1, Exp = 2, coinX2 = 3, roulette = 4 }

//礼包类型
public enum EM_GiftType { StartBonus }

//分享类型
public enum EM_ShareStyle { LevelUp }

//每日条消息
public enum EM_DailyBarEventType { Off = 0, On = 1 }

//以下默认0为无
public enum EM_IconBlockType { rien = 0 }
public enum EM_BigAdminType { rien = 0 }
/// <summary>
/// Only the zero member is declared, so any other value can exist only through a cast from int.
/// </summary>
public enum EM_CollectTitle { rien = 0 }
public enum EM_OnceJackPotOpenType { rien = 0 }
