// A namespace the highscore screens import but use no type of.
namespace CustomNetwork.ResponsesAndRequests { }
