/*
 * Defines appearance rows, holding a maximum value in column 0 and a localized name in column 1,
 * and a grid keyed by the AppearanceTypes enum. The Parse overloads turn the enum into a one-byte
 * array and read it back from a string or a long.
 */
using System;
using System.Collections.Generic;
using Zadzen.Storage;
using Common.Enums;
using Common.Types;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class AppearanceGRSI
        : GridRowStorageItem
    {
        public AppearanceGRSI()
        { }


        [Data(Index = 0, Desc = "MaxValue")]
        public byte MaxValue
        {
            get {
                return Get<byte>(0);
            }
        }
		public string Name
		{
			get
			{
				// The name comes from GetLocalized on column 1. NameTranslate, which has that
				// column's Data attribute, only returns a new empty dictionary.
				return GetLocalized(1, null);
			}
		}

        [Data(Index = 1, Desc = "Name")]
        public Dictionary<string, string> NameTranslate
		{
			get
			{
				return new Dictionary<string, string>();
			}
		}
    }
    public class AppearanceGSI
        : Zadzen.Storage.EnumKeyGSI<AppearanceTypes, AppearanceGRSI>
    {

        public AppearanceGSI()
        { }

        public static AppearanceGSI Instance
        {
            get { return Storage.GetGrid<AppearanceGSI>(); }
        }

        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Appearances; }
        }



        protected override byte[] Parse(AppearanceTypes innerKey)
        {
            // Each key is written as its byte value.
            return new[] { (byte)innerKey };
        }

        protected override AppearanceTypes Parse(string innerKey)
        {
            // byte.Parse throws on text that is not a number from 0 to 255.
            return (AppearanceTypes)(byte.Parse(innerKey));
        }

        protected override AppearanceTypes Parse(long innerKey)
        {
            // Only the low 8 bits of the long are kept before the enum conversion.
            return (AppearanceTypes)((byte)(innerKey));
        }
    }
}
