/// <summary>
/// What a rewarded video pays once it has been watched.
/// </summary>
public enum RewardType_CaltaVo
{
    FreeCash,
    Resume,
    DoubleReward,
    ShopPack,
}
