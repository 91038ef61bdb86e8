using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.User;
using Common.Enums;
using Common.Helpers;
using Common.Operations.DataTransferObjects.Tournament;
using Common.Operations.RequestAndResponse.Tournaments;
using CustomNetwork.Operations;
using UnityEngine;

/// <summary>
/// Small shared helpers of the game's UI: time and name strings, transforms.
/// </summary>
public static class Util
{
    /// <summary>The text with its first letter in upper case (a name as the labels show it).</summary>
    public static string UppercaseFirst(this string text)
    {
        // Null and empty strings are returned unchanged.
        return string.IsNullOrEmpty(text) ? text : char.ToUpperInvariant(text[0]) + text.Substring(1);
    }

    /// <summary>
    /// A duration in seconds as "h:mm:ss", or "mm:ss" under an hour; given units (the feed's 1), as its largest unit
    /// in words, e.g. "3d" or "5m".
    /// </summary>
    public static string IntToTimeString(int seconds, int units = 0)
    {
        // Negative durations show as zero.
        seconds = Math.Max(0, seconds);
        if (units <= 0)
        {
            TimeSpan time = TimeSpan.FromSeconds(seconds);
            // Hours come from TotalHours and are not capped at 24: 3725 gives "1:02:05", 125 gives
            // "02:05", and 90000 gives "25:00:00".
            return time.TotalHours >= 1 ? string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds) : string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
        }
        // Days, hours, minutes and seconds. For example, 93784 gives {1, 2, 3, 4}, shown as "1d".
        int[] amounts = { seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60, seconds % 60 };
        int first = Array.FindIndex(amounts, amount => amount > 0);
        // With every amount zero, the result is "0s".
        first = first < 0 ? amounts.Length - 1 : first;
        return amounts[first] + "dhms".Substring(first, 1);
    }

    /// <summary>The name cut to maxLength characters, its end marked with "..".</summary>
    public static string GetShortenedName(string name, int maxLength)
    {
        if (string.IsNullOrEmpty(name) || name.Length <= maxLength)
        {
            return name ?? string.Empty;
        }
        // The result is exactly maxLength long, e.g. "Champion" with 6 gives "Cham..". Cutting
        // needs a maxLength of at least 2, or Substring throws.
        return name.Substring(0, maxLength - 2) + "..";
    }

    /// <summary>Puts a transform back on its parent's origin, unrotated and unscaled.</summary>
    public static void ResetTransform(Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    public static string GetTournamentNameString(TournamentTierType tier)
    {
        switch (tier)
        {
            case TournamentTierType.Large:
                return I2.Loc.ScriptLocalization.Screens_Tournament.Large_Tournament;
            case TournamentTierType.Grand:
                return I2.Loc.ScriptLocalization.Screens_Tournament.Grand_Tournament;
            default:
                return I2.Loc.ScriptLocalization.Screens_Tournament.Small_Tournament;
        }
    }

    /// <summary>A stage's name: "Semifinal", "Round of 16"; short for the tier labels: "Semi", "R16".</summary>
    public static string GetLocalizedStageString(TournamentStages stage, bool shortForm = false)
    {
        switch (stage)
        {
            case TournamentStages.Final:
                return "Final";
            case TournamentStages.SemiFinal:
                return shortForm ? "Semi" : "Semifinal";
            case TournamentStages.QuarterFinal:
                return shortForm ? "Quarter" : I2.Loc.ScriptLocalization.Get("Screens/Tournament/QuarterFinal");
            default:
                // In this branch the stage value is the exponent: a stage of 4 shows as "R16" or
                // "Round of 16".
                int fighters = 1 << (int)stage;
                return shortForm ? "R" + fighters : string.Format(I2.Loc.ScriptLocalization.Get("Screens/Tournament/RoundOf"), fighters);
        }
    }

    /// <summary>The question that confirms leaving a tournament, with the leaving fee.</summary>
    public static string GetTournamentLeavingStringWithCost()
    {
        Dictionary<CurrencyType, int> fee = TournamentHelper.GetLeavingFee();
        // Each CurrencyType value is taken as an item id, e.g. "Leave the tournament? Leaving
        // costs 100 gold and 5 tokens."
        return "Leave the tournament? Leaving costs " +
            string.Join(" and ", fee.Select(item => item.Value + " " + CurrencyName((short)item.Key)).ToArray()) + ".";
    }

    private static string CurrencyName(short itemId)
    {
        switch (itemId)
        {
            case UserInfo.GoldId:
                return "gold";
            case UserInfo.PointsId:
                return "points";
            case UserInfo.TokensId:
                return "tokens";
            default:
                return "items of " + itemId;
        }
    }

    /// <summary>
    /// Each fighter with the tournament team it stands in now (its latest), or null; the enlisted fighters first.
    /// </summary>
    public static void GetTournamentTeams(Dictionary<long, FighterInfo> fighters, Action<List<KeyValuePair<FighterInfo, TournamentTeamDTO>>> callback)
    {
        ListTournamentTeamsOp.SendRequest(response =>
        {
            // Newest tournament first, so FirstOrDefault below picks each fighter's latest team.
            List<TournamentTeamDTO> teams = response.GetTournamentTeams().OrderByDescending(team => team.GetTournament().Created).ToList();
            List<KeyValuePair<FighterInfo, TournamentTeamDTO>> pairs = fighters.Values
                .Select(fighter => new KeyValuePair<FighterInfo, TournamentTeamDTO>(fighter, teams.FirstOrDefault(team => team.FighterIds.Contains(fighter.ID))))
                .OrderBy(pair => pair.Value == null)
                .ToList();
            callback(pairs);
        }, new ListTournamentTeamsRequest(), returnCode =>
        {
            // On error the callback never runs.
            Singleton<PopupSystem>.Instance.HideLoadingAnimation(-0.001f);
            OperationErrorHandler.SimpleMessageShowPopup(returnCode);
        });
    }

    // The first transform of that name below the given one, at any depth.
    public static Transform FindDeepChild(Transform parent, string name)
    {
        // Depth-first, so a match deep under an earlier child wins over a later direct child.
        foreach (Transform child in parent)
        {
            if (child.name == name) return child;
            Transform found = FindDeepChild(child, name);
            if (found != null) return found;
        }
        return null;
    }
}
