// Namespaces of the game's HTTP API that RecruitFighterScreen imports but uses no type of.
namespace Common.API.Requests { }
namespace Common.API.Responses { }
namespace Common.Error_Handling { }
