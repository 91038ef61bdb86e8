namespace Common.Operations.Enums
{
    // How an opponent is searched for (GetFighterOpponentRequest.FightMode).
    public enum FightMode : byte
    {
        Quick = 0
    }

    // Which weights an opponent may have: any, or the fighter's weight class (FightRequest: 1 restricted, 0 open).
    public enum WeightMode : byte
    {
        Overweight = 0,
        Restricted = 1
    }
}
