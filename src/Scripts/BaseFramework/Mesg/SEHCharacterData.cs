using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Character - running, jumping and rolling values of a cat (or the AI) <br />
/// The key is the character's model name: 1101, 2101, 3101, 4101, and 105 for the AI runner. <br />
/// Speeds are units a second, jump speeds as SEHCharacterLogic scales them. <br />
/// SEHCharacterData.cs
/// </summary>
public class SEHCharacterData : ConfigDataT<SEHCharacterData>
{
    /// <summary>
    /// Config file path
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/SEH/SEHCharacterData";
    /// <summary>
    /// Name and path of the udpated config file
    /// </summary>
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// Forward speed
    /// </summary>
    public float fMoveSpeed { set; get; }

    /// <summary>
    /// Upward speed at the start of a jump
    /// </summary>
    public float fJumpUpSpeed { set; get; }

    /// <summary>
    /// Slowing down while rising, and falling after the top
    /// </summary>
    public float fJumpDownSpeed { set; get; }

    /// <summary>
    /// Falling when rolling in the air
    /// </summary>
    public float fJumpRollSpeed { set; get; }

    /// <summary>
    /// Falling when running off an edge
    /// </summary>
    public float fNaturalDownSpeed { set; get; }

    /// <summary>
    /// Seconds a roll lasts
    /// </summary>
    public float fRollTime { set; get; }

    /// <summary>
    /// Speed added by the speed-up prop
    /// </summary>
    public float fSpeedUpValue { set; get; }

    /// <summary>
    /// Forward speed in the rocket and the cannon
    /// </summary>
    public float fAddCannonSpeed { set; get; }

    /// <summary>
    /// Forward speed in the super sprint (big ball)
    /// </summary>
    public float fAddSuperSprintSpeed { set; get; }

    /// <summary>
    /// Forward speed in the air, one value a speed step
    /// </summary>
    public List<float> pLstJumpMoveSpeed { set; get; }

    /// <summary>
    /// Run animation speed, one value a speed step
    /// </summary>
    public List<float> pLstRunAnimSpeed { set; get; }

    /// <summary>
    /// Factor on fMoveSpeed, one value a speed step (the run speeds up with distance)
    /// </summary>
    public List<float> pLstSpeedCoefficient { set; get; }
}
