/*
 * Groups string constants naming audio clips and visual effects, so callers refer to them by
 * symbol rather than by raw text. Both classes hold only const fields, except for one static array
 * in EffectNameDef that collects a subset of the effect names in a fixed order. Const values are
 * compiled into each place that uses them, and any lookup that matches them by ordinary string
 * comparison is case-sensitive.
 */
using System;
using UnityEngine;

/// <summary>
/// Identifiers and stored text often differ, so search by value when tracing which clip plays.
/// </summary>
public class AudioNameDef
{
    /// <summary>
    /// Coin and Coin1 differ in case as well as suffix: "Coin" versus "coin1".
    /// </summary>
    public const string Coin = "Coin";
    public const string Coin1 = "coin1";
    /// <summary>
    /// trumpet here and Trumpet below hold the same text, so both resolve to one clip.
    /// </summary>
    public const string trumpet = "trumpet";
	//飞夺面板返回音效
	public const string fan= "fan";
    public const string Run = "Footstep";
    public const string Sprint = "sprint";
    public const string Speed = "speed";
    public const string Speed1 = "speed_1";
    public const string Speed2 = "speed_2";
    public const string Speed3 = "speed_3";
    public const string Speed4 = "speed_4";
    public const string Speed5 = "speed_5";
    public const string Crash = "crash";
    public const string Crash_1 = "crash_1";
    public const string Crash_2 = "crash_2";
    public const string Roll = "xiahua";
    public const string Cannon = "launch";
    public const string Door = "door";
    public const string Double = "double";
    /// <summary>
    /// KillAiSimpleness and Flying share the value "flying", so they name the same sound.
    /// </summary>
    public const string KillAiSimpleness = "flying";
    public const string Flying = "flying";
    public const string IntoWater = "intowater";
    public const string Trumpet = "trumpet";
    /// <summary>
    /// Shield and Magent map to "Continued" and "Continued2", not to text matching their
    /// identifiers.
    /// </summary>
    public const string Shield = "Continued";
    public const string Magent = "Continued2";
    public const string GetReward = "GetReward";
    public const string grade = "grade";
    public const string Background = "background";
    public const string Background1 = "background1";
    public const string Background2 = "background2";
    public const string Background3 = "background3";
    public const string Background4 = "background4";
    public const string Background5 = "background5";
    public const string BackgroundDungeon = "Background_dilao";
    public const string Mistake = "mistake";
    public const string Background6 = "Background6";

    //主界面解锁技能音效
    public const string Up = "up";
    public const string Unlock = "unlock";
    public const string Mood = "mood";
    public const string PlayGame = "playGame";
    public const string Task_sta = "task_sta";
    public const string Task_fin = "task_fin";
    public const string Attack_star = "attack_star";
    public const string Star_1 = "star_1";
    public const string Star_2 = "star_2";
    public const string Star_3 = "star_3";
    public const string Coin2 = "Coin2";
    public const string Fuhuo = "fuhuo";
    public const string Mood1 = "mood1";
    public const string Left_right = "left_right";
    //道理的NPC被撞击
    public const string Scare1 = "scare1";
    //新手道理NPC被撞击
    public const string Scare2 = "scare2";
}
/// <summary>
/// Effect names mix "EScene" and "Escene" casing; Shield and DoubleCoin are purely numeric strings.
/// </summary>
public class EffectNameDef
{
    public const string EatCoin = "EScene_01_001";
    public const string EatBigCoin = "EScene_01_011";
    public const string EatCoin2 = "Escene_01_021";
    public const string SpeedUp = "EScene_01_002";
    public const string SpeedLine1 = "EUI_00_01";
    public const string SpeedLine2 = "EUI_00_02";
    public const string SpeedLine3 = "EUI_00_03";
    public const string SpeedLine4 = "EUI_00_04";
    public const string StepOnBall = "EScene_01_005";
    public const string DisappearEff = "EScene_01_006";
    public const string ParachuteEff = "EScene_01_007";
    /// <summary>
    /// CrashEff is the only value ending in an underscore.
    /// </summary>
    public const string CrashEff = "Escene_01_009_";
    public const string ObstacleBombEff = "Escene_02_017";
    public const string CloudMistEff = "Escene_01_012";
    public const string RewardJumpEff = "Escene_01_013";
    public const string RewardInEff = "Escene_01_014";
    public const string PlayerRunSmokeEff = "Escene_01_015";
    public const string AIRunSmokeEff = "Escene_01_016";
    public const string AIRunSmokeEff1 = "Escene_01_016_01";
    public const string HitAIEff = "Escene_01_017";
    public const string AISweatEff = "Escene_01_018";
    public const string SpaceSpeedLine = "Escene_01_019";
    public const string HitAiSimplenessEff = "Escene_01_020";
    public const string DieEff = "Escene_01_022_head";
    public const string ScareEff = "Escene_02_024";
    public const string LMoveEff = "Escene_01_028";
    public const string RMoveEff = "Escene_01_027";
    public const string Shield = "20003";
    public const string DoubleCoin = "20004";
    public const string WaterDie = "EUI_00_05";
    public const string AwardSpace = "EUI_00_09";
    /// <summary>
    /// Lists 21 of the effect names and leaves out SpeedLine3, SpeedLine4, RewardJumpEff,
    /// AIRunSmokeEff1, HitAiSimplenessEff, DieEff, ScareEff, Shield, DoubleCoin and WaterDie. It is
    /// built once at type initialization. As a public non-readonly field, any caller can replace it
    /// or change its contents.
    /// </summary>
    public static string[] EffAdvanceName = new string[] { EatCoin, EatBigCoin, SpeedUp, SpeedLine1, SpeedLine2, EatCoin2, StepOnBall, DisappearEff,
        ParachuteEff, CrashEff, ObstacleBombEff, CloudMistEff, AwardSpace, RewardInEff, PlayerRunSmokeEff, AIRunSmokeEff,
        HitAIEff, AISweatEff, SpaceSpeedLine, LMoveEff,RMoveEff};
}
