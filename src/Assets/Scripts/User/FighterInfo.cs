using Common.Operations.DataTransferObjects;

namespace Assets.Scripts.User
{
    /// <summary>
    /// A fighter the client knows: the server's DTOs and what the fighter is busy with.
    /// </summary>
    public class FighterInfo
    {
        public FighterInfo(FighterSimpleDTO fighterSimpleDTO)
        {
            this.fighterSimpleDTO = fighterSimpleDTO;
        }

        public FighterSimpleDTO fighterSimpleDTO { get; set; }

        public long ID
        {
            get { return fighterSimpleDTO.Id; }
        }

        public bool IsRecruited
        {
            get { return fighterSimpleDTO.IsRecruited; }
        }

        public bool IsTraining { get; set; }
        public bool IsResting { get; set; }
    }
}
