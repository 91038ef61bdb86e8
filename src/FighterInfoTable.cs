/*
 * Fills a fighter card from one of two sources. A FighterInfo fills every label and is kept in
 * Fighter, while the tutorial's FighterSimpleDataJson sets only the portrait and name. Both fetch
 * the portrait from IconManager by fighter id.
 */
using Assets.Scripts.User;
using Common.Operations.DataTransferObjects;
using UnityEngine;

// A fighter's card: portrait, name, age, weight, height, record and gym.
public class FighterInfoTable : MonoBehaviour
{
    [SerializeField] private UITexture portrait;
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UILabel ageLabel;
    [SerializeField] private UILabel weightLabel;
    [SerializeField] private UILabel heightLabel;
    [SerializeField] private UILabel recordLabel;
    [SerializeField] private UILabel associationLabel;

    public FighterInfo Fighter { get; private set; }

    public void FillData(FighterInfo fighter)
    {
        Fighter = fighter;
        FighterInfoDTO info = fighter.fighterSimpleDTO.Info.GetFighterInfo();
        SetPortrait(Singleton<IconManager>.Instance.GetIcon(IconType.FighterFace, fighter.ID));
        nameLabel.text = info.GetFullname();
        ageLabel.text = info.Age.ToString();
        // Units are appended to the raw numbers: weight 77 shows 77 kg.
        weightLabel.text = info.Weight + " kg";
        heightLabel.text = info.Height + " cm";
        recordLabel.text = fighter.fighterSimpleDTO.GetProfessionalRecordString();
        associationLabel.text = fighter.fighterSimpleDTO.Association;
    }

    // The tutorial's fighter: its portrait and name, all its data holds.
    public void FillData(FighterSimpleDataJson fighter)
    {
        // Fighter is not set here, and age, weight, height, record and gym keep whatever they
        // showed before.
        SetPortrait(Singleton<IconManager>.Instance.GetIcon(IconType.FighterFace, fighter.FighterInfo.ID));
        nameLabel.text = fighter.FighterInfo.FullName;
    }

    public void SetPortrait(Texture texture)
    {
        portrait.mainTexture = texture;
    }
}
