/*
 * Two non-generic IComparer sort orders. EonContentCategoryComparer sorts LocalContentViewModel
 * items by TopCategory, then newly added first, then default content last, then by Name.
 * SceneObjectComparer puts presentation-screen objects first and sorts the rest by LogicalGroup,
 * ignoring case. Both log any exception and return 0, for example when an argument has the wrong
 * type, which leaves that pair as equal.
 */
using System;
using System.Collections;
using System.Reflection;

using AlnoRa.Model;

using log4net;

namespace AlnoRa.ViewModel
{
    public class EonContentCategoryComparer : IComparer
    {
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public int Compare(Object x, Object y)
        {
            try
            {
                LocalContentViewModel a, b;
                a = x as LocalContentViewModel;
                b = y as LocalContentViewModel;

                // Inequality is tested ordinally, but the order comes from culture-sensitive
                // String.Compare.
                if (a.TopCategory != b.TopCategory)
                {
                    return String.Compare(a.TopCategory, b.TopCategory);
                }

                // Example: within one TopCategory, a newly added item compares as -1 against one
                // that is not, before DefaultContent or Name are looked at.
                if (a.IsNewlyAdded && !b.IsNewlyAdded)
                {
                    return -1;
                }

                if (b.IsNewlyAdded && !a.IsNewlyAdded)
                {
                    return 1;
                }

                if (a.DefaultContent && !b.DefaultContent)
                {
                    return 1;
                }

                if (b.DefaultContent && !a.DefaultContent)
                {
                    return -1;
                }

                return String.Compare(a.Name, b.Name);
            }
            catch (Exception e)
            {
                log.Error("Error occurred at EonContentCategorySorter!", e);
            }

            return 0;
        }
    }
       
    public class SceneObjectComparer : IComparer
    {
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public int Compare(Object x, Object y)
        {
            try
            {
                SceneObject a, b;
                a = x as SceneObject;
                b = y as SceneObject;

                // Case-insensitive match, so "coliseum presentation screens" also counts as a
                // screen group.
                bool isAScreen = (string.Compare(a.LogicalGroup, "Coliseum Presentation Screens", true) == 0);
                bool isBScreen = (string.Compare(b.LogicalGroup, "Coliseum Presentation Screens", true) == 0);
                // Two screen objects compare equal, so their relative order is left to the sort.
                if(isAScreen && isBScreen) return 0;

                if(isAScreen) return -1;

                if(isBScreen) return 1;

                return String.Compare(a.LogicalGroup, b.LogicalGroup, true);
            }
            catch (Exception e)
            {
                log.Error("Error occurred at SceneObjectComparer!", e);
            }

            return 0;
        }

    }
   }
