/*
 * Models items by their short id. CountableItem adds a mutable count, and RegeneratingItem adds a
 * regeneration timestamp plus a recovery time and maximum looked up by id.
 */
using Common.Helpers;
using Common.Providers;

namespace Common.Types.Items
{
    public class BaseItem
    {
        protected BaseItem(short id)
        {
            Id = id;
        }

        public short Id { get; private set; }

        // ReSharper disable once MemberCanBePrivate.Global
        public string Name
        {
            // Name is just the id in decimal, so item 42 is named "42".
            get { return Id.ToString(); }
        }

        public BaseItem[] Price { get; private set; }
    }

    public class CountableItem : BaseItem
    {
        public CountableItem(short id, int count) : base(id)
        {
            this.Count = count;
        }

        /// <summary>
        /// Count has a public setter, unlike Id, so quantities can change after construction while
        /// the identity stays fixed.
        /// </summary>
        public int Count { get; set; }
    }

    public class RegeneratingItem : CountableItem
    {
        /// <summary>
        /// RegeneratedAt defaults to 0 when not supplied, and nothing shown changes it after
        /// construction.
        /// </summary>
        public RegeneratingItem(short id, int count, int regeneratedAt = 0)
            : base(id, count)
        {
            this.RegeneratedAt = regeneratedAt;
        }

        /// <summary>
        /// Looked up through ItemHelper.GetRegenSI on every access rather than stored, so it
        /// follows whatever that lookup returns for this id.
        /// </summary>
        public short RegenTime
        {
            get { return ItemHelper.GetRegenSI(Id).RecoveryTimeInMinutes; }
        }

        public int RegeneratedAt { get; private set; }

        public byte MaxValue
        {
            get { return ItemHelper.GetRegenSI(Id).MaxValue; }
        }
    }
}
