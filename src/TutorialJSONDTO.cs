using System.Collections.Generic;

// The tutorial's scripted data (read from its JSON): the fights, the fighters, the screens' choices and results.
public class TutorialJSONDTO
{
    public FakeFight FakeFight_Lose;
    public List<byte[]> RecruitAppearances = new List<byte[]>();
    public int DifficultySelect;

    public class TutorialResultData
    {
        public string JudgesScore;
        public byte WinType;
        public int RoundN;
        public List<string> ProfessionalRecord = new List<string>();
    }
}

// A tutorial fighter as the tutorial's JSON describes it.
public class FighterSimpleDataJson
{
    public long ID;
    public int MaxHealth;
    public int MaxEnergy;
    public FighterInfoJson FighterInfo = new FighterInfoJson();

    public class FighterInfoJson
    {
        public long ID;
        public string FullName;
        public List<byte> FighterAppearance = new List<byte>();
    }
}
