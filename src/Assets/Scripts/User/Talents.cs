/*
 * Keeps the fighter the talents page shows, set by Init before the screen refreshes.
 */
namespace Assets.Scripts.User
{
    // A fighter's talents page.
    public class Talents : SwipingMMAScreen
    {
        public FighterInfo Fighter { get; private set; }

        public void Init(FighterInfo fighter)
        {
            Fighter = fighter;
            RefreshScreen();
        }
    }
}
