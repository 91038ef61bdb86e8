/*
 * Loads every move's animation data from a JSON text asset into one static container and answers
 * lookups by start situation, move, result and end situation. FightMoveDataContainer turns each
 * entry under FightMovesData into a FightMoveData holding a generic animation name, a duration and
 * duplicate-free attacker and defender animation lists.
 */
using Common.Models.StorageModels.GridStorageItems;
using LitJson;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Zadzen.Logger;
using Zadzen.Resources;
using Zadzen.Storage;

public class AnimationMoveList : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and filled on first access to data; later calls reuse the same
    /// container and the same FightMoveData objects.
    /// </summary>
    private static FightMoveDataContainer _data;

    private static readonly string moveDataAssetPath = "Fighters/Resources/Animators/FightMoveDataContainer.txt";

    public static FightMoveDataContainer data
    {
        get
        {
            // Both branches parse the same fight animation text asset with LitJson, so the source
            // does not depend on play mode; parsing happens only while _data is still null.
            if (_data == null)
            {
                if (Application.isPlaying)
                {
                    JsonData json = JsonMapper.ToObject(MMABundleLoader.GetFightAnimationData().text);
                    _data = new FightMoveDataContainer(json);
                }
                else
                {
                    JsonData json = JsonMapper.ToObject(MMABundleLoader.GetFightAnimationData().text);
                    _data = new FightMoveDataContainer(json);
                }
            }
            return _data;
        }
    }

    public FightMove GetFightMove(FighterController aggressor, string moveName, string result, string endSituation)
    {
        return new FightMove();
    }
    /// <summary>
    /// Builds the key by joining the four parts in lowercase with underscores, e.g. Standing, Jab,
    /// Hit, Clinch gives standing_jab_hit_clinch, so stored keys must be lowercase to match. A
    /// missing key is logged and answered with a fresh placeholder whose generic name starts with
    /// Missing animation, duration 0 and empty lists; callers look for that text to skip playback.
    /// </summary>
    public FightMoveData GetFightMoveData(string startSituation, string moveName, string result, string endSituation)
    {
        StringBuilder fullMove = new StringBuilder();
        fullMove.AppendFormat("{0}_{1}_{2}_{3}", startSituation.ToLower(), moveName.ToLower(), result.ToLower(), endSituation.ToLower());

        if (!data.FightMovesData.ContainsKey(fullMove.ToString()))
        {
            Log.e("[AnimationMoveList] Can't find animation data - " + fullMove);
            return new FightMoveData("Missing animation " + fullMove.ToString(), 0.0f);
        }


        return data.FightMovesData[fullMove.ToString()];
    }
}

public class FightMoveData
{
    public FightMoveData(string genericAnimationValue, float moveDurationValue)
    {
        MoveDuration = moveDurationValue;
        GenericAnimation = genericAnimationValue;
        DefenderAnimations = new List<string>();
        AttackerAnimations = new List<string>();
    }

    /// <summary>
    /// Name and duration default to empty and 0, but both animation arrays are indexed directly, so
    /// every entry needs AttackerAnimations and DefenderAnimations; repeated names are dropped by
    /// the Add methods.
    /// </summary>
    public FightMoveData(JsonData jsonData)
    {

        DefenderAnimations = new List<string>();
        AttackerAnimations = new List<string>();

        GenericAnimation = jsonData.ParseToString("GenericAnimation", string.Empty);
        MoveDuration = jsonData.ParseToFloat("MoveDuration", 0);

        for (int i = 0; i < jsonData["AttackerAnimations"].Count; i++)
        {
            AddAttackerAnimation(jsonData["AttackerAnimations"][i].ToString());
        }

        for (int i = 0; i < jsonData["DefenderAnimations"].Count; i++)
        {
            AddDefenderAnimation(jsonData["DefenderAnimations"][i].ToString());
        }
    }

    public string GenericAnimation { get; private set; }

    public List<string> AttackerAnimations { get; private set; }

    public List<string> DefenderAnimations { get; private set; }

    public double MoveDuration { get; set; }


    /// <summary>
    /// Returns false and leaves the list unchanged when the name is already present, so the list
    /// keeps first-seen order with no duplicates.
    /// </summary>
    public bool AddAttackerAnimation(string animationName)
    {
        if (AttackerAnimations.Contains(animationName))
        {
            return false;
        }

        AttackerAnimations.Add(animationName);
        return true;
    }

    public bool AddDefenderAnimation(string animationName)
    {
        if (DefenderAnimations.Contains(animationName))
        {
            return false;
        }

        DefenderAnimations.Add(animationName);
        return true;
    }
}

public class FightMoveDataContainer
{
    /// <summary>
    /// Expects a FightMovesData object whose keys are the lowercase move keys; each value becomes
    /// one FightMoveData.
    /// </summary>
    public FightMoveDataContainer(JsonData jsonData)
    {
        FightMovesData = new Dictionary<string, FightMoveData>();

        JsonData movesData = jsonData["FightMovesData"];

        foreach (string key in movesData.Keys)
        {
            FightMovesData.Add(key, new FightMoveData(movesData[key]));
        }
    }

    public Dictionary<string, FightMoveData> FightMovesData { get; private set; }


    /// <summary>
    /// Never overwrites: an existing key returns false and the stored data stays.
    /// </summary>
    public bool AddData(string key, FightMoveData data)
    {
        if (FightMovesData.ContainsKey(key))
        {
            return false;
        }

        FightMovesData.Add(key, data);
        return true;
    }

    /// <summary>
    /// Serializes the whole container with LitJson and replaces any file already at path.
    /// </summary>
    public void WriteData(string path)
    {
        System.IO.File.WriteAllText(path, JsonMapper.ToJson(this));
    }
}
