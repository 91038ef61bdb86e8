/*
 * Fills the versus screen. Init runs the same static Show routine once for each side with that
 * side's labels and portrait. Show writes the fighter's full name, the record string as it is
 * given, the weight with a kg suffix, and the face icon looked up by fighter ID.
 */
using UnityEngine;

// The versus screen before a fight: the two fighters face to face with their records.
public class FightArenaVersus : MMAScreen
{
    [SerializeField] private UILabel leftNameLabel;
    [SerializeField] private UILabel rightNameLabel;
    [SerializeField] private UILabel leftRecordLabel;
    [SerializeField] private UILabel rightRecordLabel;
    [SerializeField] private UILabel leftWeightLabel;
    [SerializeField] private UILabel rightWeightLabel;
    [SerializeField] private UITexture leftPortrait;
    [SerializeField] private UITexture rightPortrait;

    public void Init(ParticipantData left, string leftRecord, ParticipantData right, string rightRecord)
    {
        Show(left, leftRecord, leftNameLabel, leftRecordLabel, leftWeightLabel, leftPortrait);
        Show(right, rightRecord, rightNameLabel, rightRecordLabel, rightWeightLabel, rightPortrait);
    }

    private static void Show(ParticipantData fighter, string record, UILabel nameLabel, UILabel recordLabel, UILabel weightLabel, UITexture portrait)
    {
        nameLabel.text = fighter.FirstName + " " + fighter.LastName;
        recordLabel.text = record;
        // The weight is shown as stored with no unit conversion, so 77 becomes "77 kg".
        weightLabel.text = fighter.Weight + " kg";
        portrait.mainTexture = Singleton<IconManager>.Instance.GetIcon(IconType.FighterFace, fighter.ID);
    }
}
