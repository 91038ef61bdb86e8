/*
 * Builds NGUI grid rows for fighters, tournament fighters, shop equipment, inventory items,
 * difficulties and fight types by adding a prefab child per entry and initializing its component.
 * The fighter populate coroutines store the grid, prefab, callbacks and a key-to-row SortedList in
 * static fields, and UpdateView later reuses those fields to add or delete rows when the gym
 * reports a fighter change. So a populate coroutine must run before UpdateView, and
 * StopListeningToFightersUpdates should be called when the rows go away. Most builders clear the
 * grid first and call Reposition after adding children.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Assets.Scripts.User;
using Zadzen.Logger;
using Zadzen.Storage;
using Common.Models;
using Common.Models.StorageModels;
using Common.Models.StorageModels.GridStorageItems;
using Assets.Scripts.Helper;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.Tournament;

public static class ScreenElementsManager
{

    /// <summary>
    /// Static state is shared by every fighter list, so only the most recently populated fighter
    /// grid is tracked at a time.
    /// </summary>
    private static GameObject prefab;
    private static UIGrid grid;
    private static Action<FighterInformationElements> OnClickCallback;
    private static Action<FighterInformationElements,bool> OnClickCallbackWithBool;
    private static Action<FighterInformationElements,bool> OnTickCallback;
    /// <summary>
    /// Rows keyed by fighter ID; SortedList.Add throws on a duplicate key, so each populate pass
    /// resets or replaces this before adding.
    /// </summary>
    private static SortedList<long, FighterInformationElements> fighterInformation = new SortedList<long, FighterInformationElements>();
    /// <summary>
    /// Scratch list reused by UpdateView so rows are not removed while fighterInformation is being
    /// enumerated.
    /// </summary>
    private static List<long> fightersToRemove = new List<long>();

    /// <summary>
    /// Coroutine: one row per fighter in ascending key order. The delay per row is 0.1 divided by
    /// the count, so 20 fighters wait 0.005 s each and the whole list takes about 0.1 s. An empty
    /// dictionary skips the loop and still invokes the callback.
    /// </summary>
    public static System.Collections.IEnumerator PopulateFighters(UIGrid _grid, GameObject _prefab, Dictionary<long, FighterInfo> fighters, Action<FighterInformationElements> _OnClickCallback, Action<FighterInformationElements,bool> _OnTickCallback, FightersTable.HeavyListReceiver _callback)
    {
        Log.i("[ScreenElementsManager] PopulateFighters");
        grid = _grid;
        OnClickCallback = _OnClickCallback;
        OnTickCallback = _OnTickCallback;
        ClearGrid(grid);
        // Cleared in place, so a receiver handed this same list by an earlier call sees it emptied
        // and refilled.
        fighterInformation.Clear();

        prefab = _prefab;

        foreach (var f in fighters.OrderBy((f)=>f.Key))
        {
            {
                var child = NGUITools.AddChild(grid.gameObject, prefab);
                var myIcon = IconManager.Instance.GetIcon(IconType.FighterFace, f.Value.ID);
                var elements = child.GetComponent<FighterInformationElements>();
                elements.Init(f.Value, OnClickCallback, OnTickCallback, myIcon);
                fighterInformation.Add(f.Key, elements);
                grid.Reposition();
            }
            yield return new WaitForSeconds(0.1f / fighters.Count);
        }
        if (_callback != null)
            _callback(fighterInformation);
        // Only after every row exists does UpdateView start reacting to gym changes.
        StartListeningToFightersUpdates();

        yield return 0;
    }
    /// <summary>
    /// Keeps the order of the given sequence because sorting is set to None; rows are keyed by
    /// f.Key.ID, while the icon is looked up by fighterSimpleDTO.Id.
    /// </summary>
    public static System.Collections.IEnumerator PopulateTournamentFighters(UIGrid _grid, GameObject _prefab, IEnumerable<KeyValuePair<FighterInfo,TournamentTeamDTO>> fighters, Action<FighterInformationElements,bool> _OnClickCallback, Action<FighterInformationElements,bool> _OnTickCallback, FightersTable.HeavyListReceiver _callback, int _lastSeen)
    {
        Log.i("[ScreenElementsManager] PopulateFighters");
        grid = _grid;
        OnClickCallbackWithBool = _OnClickCallback;
        OnTickCallback = _OnTickCallback;
        ClearGrid(grid);
        // A new instance, unlike PopulateFighters, so lists handed out earlier keep their old
        // rows.
        fighterInformation = new SortedList<long, FighterInformationElements>();
        prefab = _prefab;
        var fightersCount = fighters.Count();
        grid.sorting = UIGrid.Sorting.None;
        foreach (var f in fighters)
        {
            
            var elements = NGUITools.AddChild(grid.gameObject, prefab).GetComponent<TournamentFighterInformation>();
            var myIcon = IconManager.Instance.GetIcon(IconType.FighterFace, f.Key.fighterSimpleDTO.Id);
            elements.Init(f.Key,OnClickCallbackWithBool, OnTickCallback, myIcon, f.Value, _lastSeen);
            fighterInformation.Add(f.Key.ID, elements);
            grid.Reposition();
            yield return new WaitForSeconds(0.1f / fightersCount);
        }
        if (_callback != null)
            _callback(fighterInformation);

        StartListeningToFightersUpdates();

        yield return 0;
    }
    /// <summary>
    /// Ordering chain: live rows first (arguments reversed), then IsUnseen ascending so false comes
    /// before true, then larger TimeLeft first, then enlisted first; each key is consulted only
    /// when all previous ones tie.
    /// </summary>
    private static int TournamentSorting(Transform aRaw, Transform bRaw)
    {
        var a = aRaw.GetComponent<TournamentFighterInformation>();
        var b = bRaw.GetComponent<TournamentFighterInformation>();

        int result = 0;
        result = b.IsLive().CompareTo(a.IsLive());
        if(result==0)
            result = a.IsUnseen().CompareTo(b.IsUnseen());
        if(result==0)
            result = b.TimeLeft().CompareTo(a.TimeLeft());
        if(result==0)
            result = b.IsEnlisted().CompareTo(a.IsEnlisted());

        return result;
    }
    /// <summary>
    /// Tutorial variant: rows use RosterFighterInformation.TutorialInit with no tick callback, and
    /// it does not subscribe to fighter updates.
    /// </summary>
    public static System.Collections.IEnumerator PopulateTutorialFighters(UIGrid _grid, GameObject _prefab, List<FighterSimpleDataJson> fighters, Action<FighterInformationElements> _OnClickCallback, Action<FighterInformationElements,bool> _OnTickCallback, FightersTable.HeavyListReceiver _callback)
    {
        Log.i("[ScreenElementsManager] PopulateFighters");
        grid = _grid;
        OnClickCallback = _OnClickCallback;
        OnTickCallback = _OnTickCallback;
        ClearGrid(grid);
        fighterInformation = new SortedList<long, FighterInformationElements>();

        prefab = _prefab;

        for (var i=0; i< fighters.Count; ++i)
        {
            var fighterGO = NGUITools.AddChild(grid.gameObject, prefab);
            var fighter = fighters[i];
            var myIcon = IconManager.Instance.GetIcon(IconType.FighterFace, fighter.ID);
            var elements = fighterGO.GetComponent<RosterFighterInformation>();
            elements.TutorialInit(fighter, OnClickCallback, myIcon);
            fighterInformation.Add(fighter.ID, elements);
            grid.Reposition();

            yield return new WaitForSeconds(0.1f / fighters.Count);
        }
        if (_callback != null)
            _callback(fighterInformation);

        yield return 0;
    }
    /// <summary>
    /// Each field lazily wraps the static UpdateView; delegates to the same static method compare
    /// equal, so removing any of them unsubscribes a handler added through another.
    /// </summary>
    static Gym.FighterChanged stopUpdatesHandler, removeUpdatesHandler, addUpdatesHandler;
    public static void StopListeningToFightersUpdates()
    {
        var gym = Singleton<GymManager>.Instance.Gym;
        if (stopUpdatesHandler == null)
            stopUpdatesHandler = new Gym.FighterChanged(UpdateView);
        gym.OnFighterUpdated -= stopUpdatesHandler;
    }
    /// <summary>
    /// Removes then adds, so repeated calls leave exactly one UpdateView subscription instead of
    /// stacking duplicates.
    /// </summary>
    public static void StartListeningToFightersUpdates()
    {
        var aux = Singleton<GymManager>.Instance.Gym;
        if (removeUpdatesHandler == null)
            removeUpdatesHandler = new Gym.FighterChanged(UpdateView);
        aux.OnFighterUpdated -= removeUpdatesHandler;

        var aux2 = Singleton<GymManager>.Instance.Gym;
        if (addUpdatesHandler == null)
            addUpdatesHandler = new Gym.FighterChanged(UpdateView);
        aux2.OnFighterUpdated += addUpdatesHandler;
    }


    public static void FightersDestroyed()
    {
        StopListeningToFightersUpdates();
    }
    /// <summary>
    /// Syncs rows with the gym: adds rows for owned fighters not yet shown, then removes rows whose
    /// fighter is no longer in AllFighters. Uses the stored grid, prefab and plain click callback,
    /// so tournament rows added here get the non-bool callback.
    /// </summary>
    public static void UpdateView()
    {
        Log.i("[ScreenElementsManager] UpdateView");
        // Additions check OwnedFighters but removals check AllFighters, so a fighter in
        // AllFighters but not owned keeps an existing row.
        foreach (var f in Singleton<GymManager>.Instance.Gym.OwnedFighters)
        {
            if (!fighterInformation.ContainsKey(f.Key))
            {
                Log.i("[ScreenElementsManager] UpdateView added new fighter: {0}", f.Value.fighterSimpleDTO.Info.GetFighterInfo().FirstName);
                var child = NGUITools.AddChild(grid.gameObject, prefab);
                var myIcon = IconManager.Instance.GetIcon(IconType.FighterFace, f.Value.ID);
                var elements = child.GetComponent<FighterInformationElements>();
                elements.Init(f.Value, OnClickCallback, OnTickCallback, myIcon);
                fighterInformation.Add(f.Key, elements);
                grid.hideInactive = true;
                grid.Reposition();
            }
        }
        // IDs are collected first because removing from the SortedList inside its own foreach
        // would throw.
        fightersToRemove.Clear();
        foreach (var f in fighterInformation)
        {
            //remove fighter if doesnt belong to fan
            if (!Singleton<GymManager>.Instance.Gym.AllFighters.ContainsKey(f.Value.FighterBase.ID))
                fightersToRemove.Add(f.Value.FighterBase.ID);
        }
        //remove fighter
        foreach (var f in fightersToRemove)
        {
            Log.i("[ScreenElementsManager] UpdateView 2Remove fighter: {0}.", f);
            // Destroy is deferred to end of frame, which is why the reposition below waits 0.5 s
            // rather than running immediately.
            GameObject.Destroy(fighterInformation[f].gameObject);
            fighterInformation.Remove(f);
        }

        //repostion after updated
        Singleton<Invoker>.Instance.ExecuteAction(0.5f, () =>
        {
            // The grid may have been destroyed with its screen within the delay.
            if (grid != null)
                grid.Reposition();
        });
    }
    /// <summary>
    /// Hands each training's timing to its bought gym item, skipping trainings whose item is not
    /// placed in the current gym design.
    /// </summary>
    public static void RefreshTrainings(Dictionary<long, TrainingHelper.TimingModel> trainings)
    {
        foreach (var t in trainings)
        {
            if (Singleton<GymDesignManager>.Instance.CurrentGym.ItemsInGym.Contains(t.Value.trainingDto.GymItemId))
                Singleton<GymManager>.Instance.Gym.GetBoughtItem(t.Value.trainingDto.GymItemId).ProvideTraining(t.Value); ;
        }
    }

    /// <summary>
    /// Builds shop rows for one category from the item grid in storage; items without a gym-item
    /// icon are skipped. Locked state comes from ItemUnlocked, e.g. a tier 3 item with highest gym
    /// tier 2 is locked.
    /// </summary>
    public static List<ShopEquipmentElements> PopulateEquipmentListItems(UIGrid grid, GameObject prefab, byte category, Action<ShopEquipmentElements, bool> OnClickCallback, byte highestGymTier)
    {
        ClearGrid(grid);
        List<ShopEquipmentElements> items = new List<ShopEquipmentElements>();

        foreach (var itemData in Storage.GetGrid<ItemGSI>().Values)
        {
            var item = itemData.Value;
            if (item.ItemCategoryId != category)
                continue;
            if (IconManager.Instance.GetIcon(IconType.GymItem, itemData.Key) == null)
                continue;
            var child = NGUITools.AddChild(grid.gameObject, prefab);
            var myIcon = IconManager.Instance.GetIcon(IconType.GymItem, itemData.Key);
            var elements = child.GetComponent<ShopEquipmentElements>();
            elements.Init(itemData.Key, OnClickCallback, myIcon, ItemUnlocked(item.Tier, highestGymTier), false, false);
            elements.name = item.DisplayName + item.Tier;
            items.Add(elements);
        }

        grid.onCustomSort = SortLocked;
        grid.sorting = UIGrid.Sorting.Custom;

        // This second assignment replaces SortLocked, so Reposition orders rows by tier only.
        grid.onCustomSort = SortTier;
        grid.sorting = UIGrid.Sorting.Custom;


        grid.Reposition();
		// Scrolls back to the start so the refilled list is not left at the previous offset.
		if(grid.GetComponentInParent<UIScrollView>()!=null) grid.GetComponentInParent<UIScrollView>().ResetPosition();

        return items;
    }

    private static bool ItemUnlocked(byte itemTier, byte gymTier)
    {
        return itemTier <= gymTier;
    }

    /// <summary>
    /// bool comparison puts false before true, so unlocked items sort ahead of locked ones.
    /// </summary>
    public static int SortLocked(Transform a, Transform b)
    {
        return a.GetComponent<ShopEquipmentElements>().isLocked.CompareTo(b.GetComponent<ShopEquipmentElements>().isLocked);
    }

    public static int SortTier(Transform a, Transform b)
    {
        return a.GetComponent<ShopEquipmentElements>().myItem.Tier.CompareTo(b.GetComponent<ShopEquipmentElements>().myItem.Tier);
    }

    /// <summary>
    /// Tutorial shop: every item is unlocked, and only the row matching itemId gets the click
    /// callback and a true fifth Init argument; other rows get a null callback. Unlike the normal
    /// list, items without an icon are not skipped and no custom sort is set.
    /// </summary>
    public static void PopulateEquipmentListItemsTutorial(UIGrid grid, GameObject prefab, byte category, int itemId, Action<ShopEquipmentElements, bool> OnClickCallback)
    {
        ClearGrid(grid);

        foreach (var itemData in Storage.GetGrid<ItemGSI>().Values)
        {
            var item = itemData.Value;
            if (item.ItemCategoryId != category)
                continue;
            var child = NGUITools.AddChild(grid.gameObject, prefab);
            var myIcon = IconManager.Instance.GetIcon(IconType.GymItem, itemData.Key);
            var elements = child.GetComponent<ShopEquipmentElements>();
            if (itemData.Key == itemId)
                elements.Init(itemData.Key, OnClickCallback, myIcon, true, true, false);
            else
                elements.Init(itemData.Key, null, myIcon, true, false, false);
            elements.name = item.DisplayName;
        }

        grid.Reposition();
    }
    /// <summary>
    /// Adds one inventory row without clearing the grid or repositioning; the caller handles
    /// layout.
    /// </summary>
    public static InventoryItem CreateInventoryItem(Inventory inv,UIGrid grid, InventoryItem prefab, Action<InventoryItem> OnPress, List<long> items,Texture2D _icon)
    {
        var child = NGUITools.AddChild(grid.gameObject, prefab.gameObject);
        var element = child.GetComponent<InventoryItem>();

        element.Init(inv, items, OnPress, _icon);

        return element;
    }
    /// <summary>
    /// Result depends only on difficulty: keys 0, 1 and 2 are unlocked, 3 and above locked.
    /// </summary>
    private static bool DifficultyUnlocked(byte difficulty, byte gymTier)
    {
        return difficulty < 3;
    }
    /// <summary>
    /// Coroutine with a fixed 0.1 s wait before and after each row, so five difficulties take about
    /// 0.6 s; animators run at 0.7 speed.
    /// </summary>
    public static System.Collections.IEnumerator PopulateDifficultyItems(MMAScreen screen, UIGrid grid, GameObject prefab, Dictionary<byte, QuickFightGRSI> list, Action<Difficulty> onClickAction, byte highestGymTier, bool hideCost = false)
    {
        ClearGrid(grid);

        yield return new WaitForSeconds(0.1f);

        foreach (var data in list)
        {
            var child = NGUITools.AddChild(grid.gameObject, prefab);
            var element = child.GetComponent<Difficulty>();
            element.GetComponent<Animator>().speed = 0.7f;
            element.Init(data.Value, data.Key, onClickAction, DifficultyUnlocked(data.Key, highestGymTier));
            if (hideCost)
                element.HideCosts();
            grid.Reposition();

            yield return new WaitForSeconds(0.1f);
        }

        yield break;
    }
    /// <summary>
    /// Same staggered pattern as difficulties: 0.1 s initial wait plus 0.1 s per fight type.
    /// </summary>
    public static System.Collections.IEnumerator PopulateFightTypeItems(MMAScreen screen, UIGrid grid, GameObject prefab, List<FightTypeSelectData> list, FighterInfo selectedFighter, Action<FightOpponentTypeElement> onClickAction)
    {
        ClearGrid(grid);

        yield return new WaitForSeconds(0.1f);

        foreach (var data in list)
        {
            var child = NGUITools.AddChild(grid.gameObject, prefab);
            var fightOpponentType = child.GetComponent<FightOpponentTypeElement>();
            fightOpponentType.GetComponent<Animator>().speed = 0.7f;
            fightOpponentType.Init(data, selectedFighter, onClickAction);
            grid.Reposition();

            yield return new WaitForSeconds(0.1f);
        }

        yield break;
    }


    /// <summary>
    /// DestroyImmediate removes children at once, so the grid's child list and the next Reposition
    /// do not still include old rows; the list is read up front, so destroying while looping is
    /// fine.
    /// </summary>
    private static void ClearGrid(UIGrid grid)
    {
        var elements = grid.GetChildList();
        for (var i = 0; i < elements.Count; ++i)
        {
            GameObject.DestroyImmediate(elements[i].gameObject);
        }
    }
    /// <summary>
    /// Uses deferred Destroy, so the children remain until end of frame.
    /// </summary>
    private static void ClearContainer<T>(Transform container) where T : MonoBehaviour
    {
        var elements = container.GetComponentsInChildren<T>();
        foreach (var r in elements)
        {
            GameObject.Destroy(r.gameObject);
        }
    }
}
