/*
 * Maps an NGUI slider onto a list of tactics and a shared dictionary from tactic id to value. Init
 * fills both, centres the thumb, and SetSlider then reads the stored value back into the thumb.
 * After that, each slider change writes DataValue for the tactic at ValueIndex into the dictionary
 * before notifying listeners. Thumb press and release drive onDragging and onReleased, and an
 * optional ghost slider follows the thumb. The subclasses change how the label and stored values
 * are produced, and TacticsSliderPreSet marks only the chosen tactic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Models.StorageModels.GridStorageItems;
using UnityEngine;
using Zadzen.Storage;
using I2.Loc;
using TableStorage = Zadzen.Storage.Storage;

public class TacticsSlider : MonoBehaviour
{
    protected const float defaultValue = 0.5f;

    public Action<TacticsSlider> onValueChanged; //Value changed.
    public Action<TacticsSlider> onDragging;
    public Action<TacticsSlider> onReleased;
    public Action<TacticsSlider, bool> infoPressAction;

    public UISlider thumbSlider;
    public UILabel valueLabel;

    [SerializeField] private UILabel titleLabel;
    [SerializeField] private GhostSlider ghostSlider;

    private List<KeyValuePair<byte, TacticGRSI>> tacticsList; //id tactic - data
    /// <summary>
    /// Created empty on first read, so calls made before Init see zero tactics instead of null.
    /// </summary>
    protected List<KeyValuePair<byte, TacticGRSI>> TacticsList
    {
        get
        {
            if (tacticsList == null)
            {
                tacticsList = new List<KeyValuePair<byte, TacticGRSI>>();
            }
            return tacticsList;
        }
    }

    private Dictionary<byte, object> tacticValues; //tactid id - value
    protected Dictionary<byte, object> TacticValues
    {
        get
        {
            if (tacticValues == null)
            {
                tacticValues = new Dictionary<byte, object>();
            }
            return tacticValues;
        }
    }

    public TacticsDiscipline Discipline { get; private set; }

    public float ValueNorm
    {
        get { return thumbSlider.value; }
        set { thumbSlider.value = value; }
    }//Slider value [0;1]

    public byte ValueIndex
    {
        get
        {
            // Rounds the position to the nearest step. With 3 tactics, DeltaValue is 0.5, so
            // ValueNorm 0.6 gives 1.2 + 0.5, which is index 1, and ValueNorm 1.0 gives index 2.
            byte index = (byte)((ValueNorm / DeltaValue) + 0.5f);
            // Clamped so the index stays a valid position in TacticsList.
            if (index >= TacticsList.Count)
                index = (byte)(TacticsList.Count - 1);
            return index;
        }
        set
        {
            ValueNorm = value * DeltaValue;
            // Keeps ValueNorm inside [0;1] when the index times the step falls outside it.
            if (ValueNorm < 0)
                ValueNorm = 0;
            else if (ValueNorm > 1)
                ValueNorm = 1;
        }
    }

    [SerializeField] private Collider thumbCollider;

    public virtual byte DataValue
    {
        // Rounds to a whole percent; e.g. ValueNorm 0.456 gives 45.6 + 0.5, which is 46.
        get { return (byte)(ValueNorm * 100 + 0.5f); }
    }//Slider value [0;100] 

    protected virtual float DeltaValue
    {
        // Distance between neighbouring steps in [0;1]; e.g. 5 tactics give 0.25.
        get { return 1f / (TacticsList.Count - 1); }
    }//Slider step

    [SerializeField] private byte[] allTacticIds; //For deoendence tactics.

    public TacticGRSI CurrentData
    {
        get { return TacticsList[ValueIndex].Value; }
    }

    public byte[] AllTacticIds
    {
        get
        {
            // The serialized array is used when it has entries. Otherwise the ids are taken in
            // order from the TacticsList keys and cached.
            if (allTacticIds == null || allTacticIds.Length == 0)
            {
                allTacticIds = TacticsList.Select(x => x.Key).ToArray();
            }
            return allTacticIds;
        }
    }

    private TutorialHighlight highlight = null;

    //Initialization at Awake
    private void Awake()
    {
        // Registered once here, so every later slider change and thumb press reaches this
        // component.
        thumbSlider.onChange.Add(new EventDelegate(OnValueChanged));
        thumbSlider.OnThumbPress += OnThumbPress;
    }

    public void Init(TacticsDiscipline discipline, List<KeyValuePair<byte, TacticGRSI>> tactics, Dictionary<byte, object> values, string title, Action<TacticsSlider, bool> infoPressed)
    {
        //Set label
        titleLabel.text = title;
        Discipline = discipline;
        tacticsList = tactics;
        tacticValues = values;
        // The thumb is centred first because SetSlider chooses its dictionary entry through
        // ValueIndex, which is read from the current thumb position.
        ValueNorm = 0.5f;
        SetSlider();
        // Set after SetSlider, once the tactic count is known, so the thumb snaps to one position
        // per tactic.
        thumbSlider.numberOfSteps = TacticsList.Count;
        infoPressAction = infoPressed;
    }

    public void SetupGhost(float ghostTarget = 1f)
    {
        // A ghost that already exists is only shown again, keeping its earlier start and target.
        if (ghostSlider != null)
            ghostSlider.gameObject.SetActive(true);
        else
        {
            GameObject ghost = (GameObject)Resources.Load("GUI/GhostSlider");
            ghostSlider = Instantiate(ghost).GetComponent<GhostSlider>();
            ghostSlider.gameObject.transform.SetParent(gameObject.transform);
            ghostSlider.gameObject.transform.localPosition = new Vector3(64, 0, 0);
            ghostSlider.gameObject.transform.localScale = new Vector3(1, 1, 1);
            // Starts the ghost at the current thumb value, heading towards ghostTarget.
            ghostSlider.Init(thumbSlider.value, ghostTarget);
            ghostSlider.UpdateSpeed(0.035f);
        }
    }

    public void Reset()
    {
        Discipline = transform.parent.parent.GetComponent<TacticsDiscipline>();
        // Builds the list only when it is empty, looking up each serialized id in the TacticGSI
        // grid; each id needs an entry in that grid's Values.
        if (tacticsList == null || tacticsList.Count == 0)
        {
            tacticsList = new List<KeyValuePair<byte, TacticGRSI>>();
            foreach (byte key in allTacticIds)
            {
                tacticsList.Add(new KeyValuePair<byte, TacticGRSI>(
                        key,
                        TableStorage.GetGrid<TacticGSI>().Values[key]
                    )
                );
            }
        }
    }

    public bool IsGrouped()
    {
        return tacticsList.Count > 1;
    }

    public void AddValueChangedDelegate(EventDelegate.Callback action)
    {
        thumbSlider.onChange.Add(new EventDelegate(action));
    }

    public void RemoveTutorialChangeDelegate()
    {
        // Clearing removes every delegate, including those added through AddValueChangedDelegate.
        // The slider's own handler is added back so changes keep being written to the data.
        thumbSlider.onChange.Clear();
        thumbSlider.onChange.Add(new EventDelegate(OnValueChanged));
    }

    protected virtual void SetSlider()
    {
        // Entries are unboxed as byte, so each stored value must be a boxed byte; e.g. a stored 70
        // puts the thumb at 0.7.
        ValueNorm = (byte)TacticValues[AllTacticIds[ValueIndex]] / 100f;
    }

    protected virtual void OnValueChanged()
    {
        // Runs first so listeners reading TacticValues see the new value.
        UpdateTacticsData();
        if (onValueChanged != null)
            onValueChanged(this);
        // onDragging fires on every change as well as on thumb press.
        if (onDragging != null)
            onDragging(this);
        if (ghostSlider != null)
            ghostSlider.UpdateStartPoint(thumbSlider.value);
    }

    private void OnThumbPress(bool isPress)
    {
        if (isPress)
        {
            if (onDragging != null)
                onDragging(this);
        }
        else
        {
            if (onReleased != null)
                onReleased(this);
        }
    }

    public void OnInfoPress()
    {
        if (infoPressAction != null)
            infoPressAction(this, true);
    }

    public void OnInfoRelease()
    {
        if (infoPressAction != null)
            infoPressAction(this, false);
    }

    public void Block()
    {
        // Any exception raised while disabling the collider is swallowed, so Block never throws.
        try
        {
            thumbCollider.enabled = false;
        }
        catch
        {
        }
    }

    public void UnBlock()
    {
        thumbCollider.enabled = true;
    }

    protected void ResetTacticsGroup()
    {
        TacticValues.Clear();
        foreach (byte tacticId in AllTacticIds)
        {
            // Stored as a boxed byte to match the byte casts in SetSlider and in the subclass.
            TacticValues.Add(tacticId, (byte)0);
        }
    }

    protected void UpdateTacticsData()
    {
        if (TacticsList.Count > ValueIndex)
        {
            TacticValues[TacticsList[ValueIndex].Key] = DataValue;
        }
    }

    public byte GetMyTacticID()
    {
        return TacticsList[ValueIndex].Key;
    }

    public void TutorialHighlight(bool _active)
    {
        if (_active)
        {
            if (highlight == null)
                highlight = ScreenElementsHelper.GetWidgetHighlight(transform.Find("Background").GetComponent<UIWidget>(), -32, 0);
            highlight.gameObject.SetActive(true);
        }
        else
        {
            if (highlight != null)
                highlight.gameObject.SetActive(false);
            // Turning the highlight off also hides the ghost slider.
            if (ghostSlider != null)
                ghostSlider.gameObject.SetActive(false);
        }
    }
}

public class TacticsSliderDefault : TacticsSlider
{
    public string valueTemplate = "{0}";
    public GameObject tutorialTweenScale;

    protected override void OnValueChanged()
    {
        // Formats the raw [0;1] value; e.g. with the template "{0}", a centred thumb shows 0.5.
        valueLabel.text = string.Format(valueTemplate, ValueNorm);
        base.OnValueChanged();
    }
}

public class TacticsSliderPreSet : TacticsSlider
{
    private const float EPS = 0.05f;

    public int defaultValueIndex;
    public GameObject tweenTutorialScale;

	public override byte DataValue
	{
        // Always 1. Together with ResetTacticValues, this marks the chosen tactic with 1 and every
        // other tactic with 0.
        get { return 1; }
	}

    protected override float DeltaValue
    {
        get { return 1f / (TacticsList.Count - 1); }
    }

    protected override void SetSlider()
    {
        // Starts at the middle id: 4 ids give 1.5 + 0.5, which is index 2, and 3 ids give 1 + 0.5,
        // which is index 1.
        ValueIndex = (byte)(((AllTacticIds.Length - 1) / 2f) + 0.5f);
        for (byte i = 0; i < AllTacticIds.Length; i++)
        {
            // The first id with a nonzero stored value replaces the middle index, so a saved
            // choice is restored.
            if (TacticValues.ContainsKey(AllTacticIds[i]) && (byte)TacticValues[AllTacticIds[i]] != 0)
            {
                ValueIndex = i;
                break;
            }
        }
    }

    protected override void OnValueChanged()
    {
        if (TacticsList.Count > ValueIndex)
        {
            // Zeroes every id first; base.OnValueChanged then writes 1 for the chosen tactic.
            ResetTacticValues();
            // Shows the tactic name up to its first " Defense"; e.g. "Zone Defense" becomes
            // "Zone".
            valueLabel.text = TacticsList[ValueIndex].Value.Name.Split(new string[] { " Defense" }, StringSplitOptions.None)[0];
            base.OnValueChanged();
        }
    }

    private void ResetTacticValues()
    {
        for (byte i = 0; i < AllTacticIds.Length; i++)
        {
            TacticValues[AllTacticIds[i]] = (byte)0;
        }
    }
}
