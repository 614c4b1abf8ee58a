/*
 * Holds the editing state for one user's favourite values of an enumerated attribute: the chosen
 * values in order, and the grouped and flat values still available to choose. Setting
 * CurrentAttribute reloads everything from the data set and takes CurrentFavourites from the
 * matching FavouriteItem in FinderFavourites.Instance, adding a new empty item if none matches.
 * The add, remove and shift methods edit these lists in place and then raise
 * CurrentFavouritesChangedEvent. A reload raises CurrentAttributeChangedEvent first and
 * CurrentFavouritesChangedEvent after it.
 */
using System;
using System.Collections;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.Pacs.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.Client.Core.Data;

namespace ZenlaDex.Framework
{
    public class EditFinderFavouritesModel : BaseModel
    {
        public delegate void CurrentAttributeChangedHandler(EnumeratedValueAttribute newAttribute, ArrayList newCurrentFavourites, ArrayList newGroupValues, ArrayList newFlatValues);

        public delegate void CurrentFavouritesChangedHandler(ArrayList newCurrentFavourites, ArrayList newGroupValues, ArrayList newFlatValues);

        public event CurrentFavouritesChangedHandler CurrentFavouritesChangedEvent;

        public event CurrentAttributeChangedHandler CurrentAttributeChangedEvent;
        
        private readonly EnumeratedValuesData enumeratedValuesDataSet;

        private EnumeratedValueAttribute currentAttribute;

        private readonly ArrayList availableAttributes;

        private readonly Boolean allowEdit;

        private readonly string userName;

        public string UserName
        {
            get
            {
                return userName;
            }
        }

        public ArrayList AvailableAttributes
        {
            get
            {
                return availableAttributes;
            }
        }

        public ArrayList AvailableGroupValues { get; private set; }

        public ArrayList AvailableFlatValues { get; private set; }

        public EnumeratedValueAttribute CurrentAttribute
        {
            get
            {
                return currentAttribute;
            }
            set
            {
                // A null or unchanged attribute is ignored. So is one missing from
                // availableAttributes, and in that case no reload happens and the lists keep their
                // previous contents.
                if(value == null || value.Equals(currentAttribute))
                {
                    return;
                }
                if(availableAttributes == null || !availableAttributes.Contains(value))
                {
                    return;
                }
                currentAttribute = value;
                // Every accepted change rebuilds all three lists and raises both events.
                RefreshFromDataSet();
            }
        }
        
        public ArrayList CurrentFavourites { get; private set; }

        public Boolean AllowEdit
        {
            get
            {
                return allowEdit;
            }
        }

        public EditFinderFavouritesModel(EnumeratedValuesData enumValDataSet, EnumeratedValueAttribute currentAttribute, ArrayList availAttrs, Boolean allowEdit, string userName)
        {
            this.enumeratedValuesDataSet = enumValDataSet;
            this.availableAttributes = availAttrs;
            // The order matters here: the setter checks availableAttributes and the reload reads
            // enumeratedValuesDataSet, so both must already be assigned. If the given attribute is
            // null or not available, CurrentFavourites and both available lists stay null.
            this.CurrentAttribute = currentAttribute;
            this.allowEdit = allowEdit;
            this.userName = userName;
        }

        /// <summary>
        /// Values already in CurrentFavourites are skipped. Each added value leaves both available
        /// lists, so it never shows on both sides. The event is raised even when nothing was added.
        /// </summary>
        public void AddFavourites(ArrayList items)
        {
            foreach(IFavouriteItemValue o in items)
            {
                if(!CurrentFavourites.Contains(o))
                {
                    CurrentFavourites.Add(o);
                    AvailableGroupValues.Remove(o);
                    AvailableFlatValues.Remove(o);
                }
            }

            if(CurrentFavouritesChangedEvent != null)
            {
                CurrentFavouritesChangedEvent(CurrentFavourites, AvailableGroupValues, AvailableFlatValues);
            }
        }

        /// <summary>
        /// A removed value goes back to the group list if it is a GroupedFavouriteItemValue,
        /// otherwise to the flat list if it is a FavouriteItemValue.
        /// </summary>
        public void RemoveFavourites(ArrayList items)
        {
            foreach(IFavouriteItemValue o in items)
            {
                CurrentFavourites.Remove(o);
                if(o is GroupedFavouriteItemValue)
                {
                    AvailableGroupValues.Add(o);
                }
                else if(o is FavouriteItemValue)
                {
                    AvailableFlatValues.Add(o);
                }
            }

            if(CurrentFavouritesChangedEvent != null)
            {
                CurrentFavouritesChangedEvent(CurrentFavourites, AvailableGroupValues, AvailableFlatValues);
            }
        }

        /// <summary>
        /// topIndex counts the selected items already packed at the top, so they stay in place
        /// instead of swapping with each other. Example: favourites [A,B,C,D] and items [A,C]. A is
        /// at 0, which equals topIndex, so topIndex becomes 1. C is at 2 and swaps with B, giving
        /// [A,C,B,D]. The packing works when items come in the same order as in CurrentFavourites.
        /// </summary>
        public void ShiftFavouritesUp(ArrayList items)
        {
            int topIndex = 0;
            foreach(IFavouriteItemValue o in items)
            {
                int index = CurrentFavourites.IndexOf(o);
                if(index == topIndex)
                {
                    topIndex++;
                    continue;
                }
                // Items not found in CurrentFavourites (index -1) are left alone.
                if(index != -1)
                {
                    object temp = CurrentFavourites[index - 1];
                    CurrentFavourites[index - 1] = CurrentFavourites[index];
                    CurrentFavourites[index] = temp;
                }
            }

            if(CurrentFavouritesChangedEvent != null)
            {
                CurrentFavouritesChangedEvent(CurrentFavourites, AvailableGroupValues, AvailableFlatValues);
            }
        }

        /// <summary>
        /// This mirrors ShiftFavouritesUp: it walks items from last to first while bottomIndex
        /// tracks the block packed at the bottom. Example: [A,B,C,D] with items [B,D]. D is at 3,
        /// which equals bottomIndex, so bottomIndex becomes 2. B is at 1 and swaps with C, giving
        /// [A,C,B,D].
        /// </summary>
        public void ShiftFavouritesDown(ArrayList items)
        {
            int bottomIndex = CurrentFavourites.Count - 1;
            for(int i = items.Count - 1; i >= 0; i--)
            {
                object item = items[i];
                int index = CurrentFavourites.IndexOf(item);
                if(index == bottomIndex)
                {
                    bottomIndex--;
                    continue;
                }
                if(index != -1)
                {
                    object temp = CurrentFavourites[index + 1];
                    CurrentFavourites[index + 1] = CurrentFavourites[index];
                    CurrentFavourites[index] = temp;
                }
            }

            if(CurrentFavouritesChangedEvent != null)
            {
                CurrentFavouritesChangedEvent(CurrentFavourites, AvailableGroupValues, AvailableFlatValues);
            }
        }

        /// <summary>
        /// CurrentAttribute must be set before this runs, because its class and name are read
        /// below.
        /// </summary>
        public void RefreshFromDataSet()
        {
            // Every stored favourite item, not just the current one, is pruned of values the data
            // set no longer knows.
            foreach(FavouriteItem item in FinderFavourites.Instance.GetAllFavouriteItems())
            {
                FinderFavouriteUtilities.RemoveUnknownItemValues(enumeratedValuesDataSet, item);
            }
            AvailableGroupValues = FinderFavouriteUtilities.CreateGroupedFavouriteItemValueList(CurrentAttribute.AttrClass, CurrentAttribute.AttrName, enumeratedValuesDataSet);
            AvailableFlatValues = FinderFavouriteUtilities.CreateFavouriteItemValueList(CurrentAttribute, enumeratedValuesDataSet);
            #region PACS03674

            ArrayList keywordsList;
            // For the study "keywords" attribute, the user's saved keyword list is appended to the
            // flat values. Nothing is added if that preference is absent.
            if ((CurrentAttribute.AttrClass == "study") || (CurrentAttribute.AttrClass == "study_keyword"))
            {
                if (CurrentAttribute.AttrName == "keywords")
                {
                    keywordsList = UserPreferences.GetArray("zenlaDex-PreferencesImpaxUserKeywords", "UserKeywordsList", false);
                    if (keywordsList != null)
                    {
                        foreach (string keyword in keywordsList)
                        {
                            AvailableFlatValues.Add(new FavouriteItemValue(keyword, CurrentAttribute.DataFormat));
                        }
                    }
                }
            }

            #endregion

            #region PACS03504
            Boolean found = false;
            // The first stored item whose class and name both match exactly wins. Items with an
            // empty class or name are never matched.
            foreach (FavouriteItem item in FinderFavourites.Instance.GetAllFavouriteItems())
            {
                if (!String.IsNullOrEmpty(item.AttrClass) && !String.IsNullOrEmpty(item.AttrName))
                {
                    if (item.AttrClass.Equals(CurrentAttribute.AttrClass) && item.AttrName.Equals(CurrentAttribute.AttrName))
                    {
                        found = true;
                        CurrentFavourites = item.AttrValues;
                        break;
                    }
                }
            }

            // A new empty item is registered so the current attribute always has a favourites
            // entry to edit.
            if (!found)
            {
                FavouriteItem newItem = new FavouriteItem()
                {
                    AttrClass = CurrentAttribute.AttrClass,
                    AttrName = CurrentAttribute.AttrName,
                    AttrValues = new ArrayList()
                };

                CurrentFavourites = newItem.AttrValues;
                FinderFavourites.Instance.Add(newItem);
            }

            // Values already chosen are taken out of both available lists.
            foreach (object item in CurrentFavourites)
            {
                AvailableGroupValues.Remove(item);
                AvailableFlatValues.Remove(item);
            }
            #endregion 

            if(CurrentAttributeChangedEvent != null)
            {
                CurrentAttributeChangedEvent(CurrentAttribute, CurrentFavourites, AvailableGroupValues, AvailableFlatValues);
            }
            if(CurrentFavouritesChangedEvent != null)
            {
                CurrentFavouritesChangedEvent(CurrentFavourites, AvailableGroupValues, AvailableFlatValues);
            }            
        }
    }
}
