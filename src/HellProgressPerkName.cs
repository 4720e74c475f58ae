using System;
using UnityEngine;

public enum HellProgressPerkName
{
    ImprovedInfrastructure,
    EfficientResearch,
    GrowingCold,
    BloodyClimb,
    RecyclingSinners,
    Dysentry,
    WhyWasteAllThisBlood,
    AccumulatedExcess,
    HellsKitchen,
    LegendaryStamina,
    Meditation,
    MoreBlood,
    WarmMeal,
    SpikedTools,
    Energize,
    MeltingIce,
    OnFire,
    UsedToTheFire,
    PolarOpposite,
    PersistingChill,
    DeepFreeze,
    CripplingDevices,
    SleepCramps,
    ImpMaid,
    ImpMistress,
    ImpHRAssistant,
    ExpandingCold,
    ColdPlace,
    Snowman,
    Volcano,
    TheyThinkTheyCanEscape,
    BigMomma,
    BloodCrypt,
    Firewalking,
    BuriedAlive,
    ElectricalInfusion,
    Overload,
    TheVoid,
    SharedPain,
    ProperHydration,
    FireEverywhere,
    ImGladImNotThatGuy
}

#if UNITY_EDITOR
[CreateAssetMenu(menuName = "HellAssets/Data/ProgressHellPerk", fileName = "Hell_PERK_NAME")]
[Serializable]
public class ProgressHellPerk : BaseObjectSO
{
    public int progressThreshold;
    public HellProgressPerkName perkName;
}
#endif
