/*
 * Runs a four-step flow in which the user ticks, for each of three competitors, the buying factors
 * that competitor focuses on, and then reviews all three in a grid. InitAsync loads the factors
 * into availableCodes, shares the same item objects with SelectedItems, captures competitors 0 to
 * 2 and loads their codes, so it must run before anything touches a competitor. For steps 0 to 2,
 * LoadCurrentQuestion groups the items and re-ticks the competitor's codes, and
 * SaveCurrentQuestion writes the ticks back and demands five. Step 3 shows one icon and one colour
 * property per competitor and factor, toggleItem flips single codes, and that step's save persists
 * everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Common;
using Jalralio.Common.Models;
using Xamarin.Forms;
namespace EvteVan
{
    /// <summary>
    /// Step state is held in the fields below together with CurrentIndex, Title, the back-button
    /// flags and BusinessPlan, which this class reads and writes without declaring them.
    /// </summary>
    public class CompetitorFocusViewModel : SwappableContentViewModel
    {
        /// <summary>
        /// Holds the full factor list for a picking step, not only the ticked ones. IsSelected
        /// marks the ticks.
        /// </summary>
        public List<SelectableItem> SelectedItems { get; set; } = new List<SelectableItem>();
        /// <summary>
        /// For steps 0 to 2, LoadCurrentQuestion assigns a fresh list of up to four category groups
        /// whose entries are the same item objects held in SelectedItems and availableCodes. On
        /// step 3 the list is only cleared, so the overview has no groups.
        /// </summary>
        public List<Grouping<string, SelectableItem>> GroupedItems { get; set; } = new List<Grouping<string, SelectableItem>>();
        /// <summary>
        /// These are assigned in InitAsync from competitors 0, 1 and 2. Until then they are null,
        /// and only the Name getters and the guarded cells tolerate that.
        /// </summary>
        private Competitor FirstCompetitor, SecondCompetitor, ThirdCompetitor;

        /// <summary>
        /// Nothing is loaded here. Until InitAsync runs, availableCodes is empty, so every Focus
        /// header returns an empty string and every grid cell returns the cross in black without
        /// touching a competitor.
        /// </summary>
        public CompetitorFocusViewModel()
        {
            // The command receives the grid property name as its parameter; see toggleItem.
            ToggleCheckCommand = new Xamarin.Forms.Command(toggleItem);
        }

        /// <summary>
        /// Counts only ticked items, recomputed on each read. No change notification is raised for
        /// it in the code shown here.
        /// </summary>
        public int SelectedItemsCount
        {
            // FindAll builds a new list on every read. With eight factors and five ticked it
            // returns 5. Right after LoadCurrentQuestion has run for a competitor with no stored
            // codes, it returns 0.
            get { return SelectedItems.FindAll(i => i.IsSelected).Count; }
        }

        /// <summary>
        /// This is the ordered list of the eight buying factors. An item's position here is the
        /// column number used by the Focus, competitor cell and toggle members.
        /// </summary>
        private List<SelectableItem> availableCodes = new List<SelectableItem>();

        /// <summary>
        /// Only the constructor assigns this, because the setter is private. Its parameter is
        /// passed straight to toggleItem, which turns it into a string with ToString.
        /// </summary>
        public System.Windows.Input.ICommand ToggleCheckCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// The null-conditional operator makes all three name getters return null before InitAsync
        /// instead of throwing. This class raises no change notification for them.
        /// </summary>
        public string FirstCompetitorName
        {
            get => FirstCompetitor?.Name;
        }

        /// <summary>
        /// This is the competitor found at Competitors[1] when InitAsync ran.
        /// </summary>
        public string SecondCompetitorName
        {
            get => SecondCompetitor?.Name;
        }

        /// <summary>
        /// This is the competitor found at Competitors[2] when InitAsync ran. It is written back to
        /// that same position by the overview save.
        /// </summary>
        public string ThirdCompetitorName
        {
            get => ThirdCompetitor?.Name;
        }

        /// <summary>
        /// This is the header of overview column 1, taken from the first buying factor in stored
        /// order. Nothing in this class raises a change notification for Focus1 to Focus8, so the
        /// value is whatever availableCodes holds when the view reads it.
        /// </summary>
        public string Focus1
        {
            get
            {
                // The eight Focus headers show a factor label only when exactly eight buying
                // factors were loaded. With any other count every header is empty, and no index is
                // read, so fewer than eight cannot throw.
                if (availableCodes.Count == 8)
                {
                    return availableCodes[0].DisplayValue;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// The column 2 header comes from availableCodes[1]. Like every header, it depends only on
        /// the list count and never on a competitor, so it cannot fail before the competitors are
        /// loaded.
        /// </summary>
        public string Focus2
        {
            get
            {
                if (availableCodes.Count == 8)
                {
                    return availableCodes[1].DisplayValue;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// The column 3 header comes from availableCodes[2]. With exactly eight factors it returns
        /// the label InitAsync found for the third factor's code. With seven factors it returns an
        /// empty string.
        /// </summary>
        public string Focus3
        {
            get
            {
                if (availableCodes.Count == 8)
                {
                    return availableCodes[2].DisplayValue;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// The column 4 header comes from availableCodes[3]. The same index is used by the Focus4
        /// cells and the Focus4 toggle cases, so all three must shift together if the column order
        /// changes.
        /// </summary>
        public string Focus4
        {
            get
            {
                if (availableCodes.Count == 8)
                {
                    return availableCodes[3].DisplayValue;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// The column 5 header comes from availableCodes[4]. Its text is the DisplayValue that
        /// InitAsync filled from FindLabelByCode over the full option list.
        /// </summary>
        public string Focus5
        {
            get
            {
                if (availableCodes.Count == 8)
                {
                    return availableCodes[4].DisplayValue;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// The column 6 header comes from availableCodes[5]. Because InitAsync appends rather than
        /// replaces, running it twice on one instance would leave sixteen entries, and this header
        /// and every other would then return an empty string.
        /// </summary>
        public string Focus6
        {
            get
            {
                if (availableCodes.Count == 8)
                {
                    return availableCodes[5].DisplayValue;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// The column 7 header comes from availableCodes[6]. Its cells are FirstCompetitorFocus7 to
        /// ThirdCompetitorFocus7, and the Focus7 cases of toggleItem flip them.
        /// </summary>
        public string Focus7
        {
            get
            {
                if (availableCodes.Count == 8)
                {
                    return availableCodes[6].DisplayValue;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// The column 8 header comes from availableCodes[7]. That is the highest index the
        /// count-of-eight check allows to be read.
        /// </summary>
        public string Focus8
        {
            get
            {
                if (availableCodes.Count == 8)
                {
                    return availableCodes[7].DisplayValue;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// These cells follow one pattern for each competitor and each factor N from 1 to 8. A
        /// check mark means the competitor's focus codes contain the code of availableCodes[N-1]. A
        /// cross means they do not, or that the factor count is not eight.
        /// </summary>
        public string FirstCompetitorFocus1
        {
            get
            {
                // The factor count is tested before the competitor is touched. Without exactly
                // eight factors, the cell never dereferences a competitor, which would still be
                // null before InitAsync.
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    // Contains only tests membership, so the order of the competitor's codes does
                    // not matter. If FirstCompetitor holds the codes of factors 1, 2, 3, 5 and 8,
                    // this cell shows the check and FirstCompetitorFocus4 shows the cross.
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[0].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// The colour getters mirror the icon getters with the same condition. Green goes with a
        /// check and black with a cross, so the two must be changed together to stay consistent.
        /// </summary>
        public Xamarin.Forms.Color FirstCompetitorFocus1Color
        {
            // toggleItem raises this name by appending "Color" to the cell's name, so the two
            // property names have to stay in that exact relation for the colour to refresh on a
            // tap.
            get
            {
                // Black here matches the CloseX that FirstCompetitorFocus1 returns when the count
                // is not eight.
                if (availableCodes.Count != 8)
                {                 
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[0].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the same test as FirstCompetitorFocus1, applied to SecondCompetitor. If the
        /// second competitor holds the codes of factors 1, 4, 5, 6 and 7, this returns the check
        /// mark.
        /// </summary>
        public string SecondCompetitorFocus1
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {

                    // This line is reached only with exactly eight factors. SecondCompetitor must
                    // be set by then, because this dereference has no null guard.
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[0].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for SecondCompetitorFocus1. It is green exactly when that cell shows
        /// the check, and black in both cross cases.
        /// </summary>
        public Xamarin.Forms.Color SecondCompetitorFocus1Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {

                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[0].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the third competitor and factor 1. It is refreshed only when
        /// toggleItem receives "ThirdCompetitorFocus1", since neither LoadCurrentQuestion nor
        /// SaveCurrentQuestion raises this name.
        /// </summary>
        public string ThirdCompetitorFocus1
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {

                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[0].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for ThirdCompetitorFocus1. It repeats both tests itself rather than
        /// reading that property.
        /// </summary>
        public Xamarin.Forms.Color ThirdCompetitorFocus1Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[0].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the first competitor and factor 2, from availableCodes[1]. Before
        /// any overview toggle, it reflects the codes written by step 0's save, or the codes loaded
        /// by InitAsync if step 0 was never saved.
        /// </summary>
        public string FirstCompetitorFocus2
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[1].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour partner of FirstCompetitorFocus2. toggleItem raises it as
        /// "FirstCompetitorFocus2" plus "Color".
        /// </summary>
        public Xamarin.Forms.Color FirstCompetitorFocus2Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[1].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the second competitor and factor 2. With fewer than eight factors
        /// it returns the cross before reading SecondCompetitor or availableCodes[1].
        /// </summary>
        public string SecondCompetitorFocus2
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {


                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[1].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// It is black when the count is not eight or when the second competitor lacks factor 2's
        /// code, and green otherwise.
        /// </summary>
        public Xamarin.Forms.Color SecondCompetitorFocus2Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[1].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the third competitor and factor 2. The check shows when
        /// ThirdCompetitor.FocusCodes contains the second factor's code, whatever its position in
        /// that collection.
        /// </summary>
        public string ThirdCompetitorFocus2
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[1].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for ThirdCompetitorFocus2. Its two branches return the same colours
        /// as every other colour cell.
        /// </summary>
        public Xamarin.Forms.Color ThirdCompetitorFocus2Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[1].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the first competitor and factor 3, from availableCodes[2]. Its
        /// value changes only through FirstCompetitor.FocusCodes, which step 0's save and the
        /// overview toggles modify.
        /// </summary>
        public string FirstCompetitorFocus3
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[2].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for FirstCompetitorFocus3. It reads the same code at index 2.
        /// </summary>
        public Xamarin.Forms.Color FirstCompetitorFocus3Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[2].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the second competitor and factor 3. A code stored twice still shows
        /// a single check, because only membership is tested.
        /// </summary>
        public string SecondCompetitorFocus3
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {


                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[2].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for SecondCompetitorFocus3, green with the check and black with the
        /// cross.
        /// </summary>
        public Xamarin.Forms.Color SecondCompetitorFocus3Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[2].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the third competitor and factor 3. The step 2 save replaces all of
        /// the third competitor's codes, so this cell changes after that save even for factors the
        /// user did not touch.
        /// </summary>
        public string ThirdCompetitorFocus3
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[2].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for ThirdCompetitorFocus3. It is refreshed by the
        /// "ThirdCompetitorFocus3" toggle case.
        /// </summary>
        public Xamarin.Forms.Color ThirdCompetitorFocus3Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[2].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the first competitor and factor 4, from availableCodes[3]. If the
        /// first competitor holds the codes of factors 2, 4, 5, 7 and 8, it shows the check.
        /// </summary>
        public string FirstCompetitorFocus4
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[3].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for FirstCompetitorFocus4. It has the same two conditions, so both
        /// must change together.
        /// </summary>
        public Xamarin.Forms.Color FirstCompetitorFocus4Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[3].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the second competitor and factor 4. SecondCompetitor is captured
        /// once in InitAsync, so later changes to the plan's competitor list do not affect which
        /// competitor this reads.
        /// </summary>
        public string SecondCompetitorFocus4
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {


                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[3].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for SecondCompetitorFocus4, green only when the second competitor
        /// holds factor 4's code.
        /// </summary>
        public Xamarin.Forms.Color SecondCompetitorFocus4Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[3].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the third competitor and factor 4. Its value can stop matching the
        /// step 2 picker after an overview toggle, since the toggle edits FocusCodes without
        /// re-running LoadCurrentQuestion.
        /// </summary>
        public string ThirdCompetitorFocus4
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[3].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for ThirdCompetitorFocus4. It uses index 3, the same as its icon
        /// cell.
        /// </summary>
        public Xamarin.Forms.Color ThirdCompetitorFocus4Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[3].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the first competitor and factor 5, from availableCodes[4]. It shows
        /// the cross when the first competitor's step was saved with other ticks.
        /// </summary>
        public string FirstCompetitorFocus5
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[4].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for FirstCompetitorFocus5. It is raised as
        /// "FirstCompetitorFocus5Color" after a toggle.
        /// </summary>
        public Xamarin.Forms.Color FirstCompetitorFocus5Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {

                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[4].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the second competitor and factor 5. Without exactly eight factors
        /// it never reaches SecondCompetitor.
        /// </summary>
        public string SecondCompetitorFocus5
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {


                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[4].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for SecondCompetitorFocus5, black in the guarded case and when the
        /// code is absent.
        /// </summary>
        public Xamarin.Forms.Color SecondCompetitorFocus5Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[4].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the third competitor and factor 5, from availableCodes[4]. Toggling
        /// "ThirdCompetitorFocus5" flips the result of this test.
        /// </summary>
        public string ThirdCompetitorFocus5
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[4].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for ThirdCompetitorFocus5. It tests the same competitor and index as
        /// its icon cell.
        /// </summary>
        public Xamarin.Forms.Color ThirdCompetitorFocus5Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[4].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the first competitor and factor 6, from availableCodes[5]. If the
        /// first competitor's codes are those of factors 1 to 5, this shows the cross in black.
        /// </summary>
        public string FirstCompetitorFocus6
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[5].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for FirstCompetitorFocus6, paired through the "Color" suffix that
        /// toggleItem appends.
        /// </summary>
        public Xamarin.Forms.Color FirstCompetitorFocus6Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[5].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the second competitor and factor 6. It reads
        /// SecondCompetitor.FocusCodes at the moment the view asks, so it reflects unsaved overview
        /// toggles.
        /// </summary>
        public string SecondCompetitorFocus6
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {


                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[5].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for SecondCompetitorFocus6. It is green only alongside the check.
        /// </summary>
        public Xamarin.Forms.Color SecondCompetitorFocus6Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[5].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the third competitor and factor 6, from availableCodes[5].
        /// </summary>
        public string ThirdCompetitorFocus6
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[5].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for ThirdCompetitorFocus6. It is refreshed by the
        /// "ThirdCompetitorFocus6" case.
        /// </summary>
        public Xamarin.Forms.Color ThirdCompetitorFocus6Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[5].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the first competitor and factor 7, from availableCodes[6]. Only the
        /// Focus7 toggle cases change its result outside the picking steps.
        /// </summary>
        public string FirstCompetitorFocus7
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[6].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for FirstCompetitorFocus7, with the same index 6 test.
        /// </summary>
        public Xamarin.Forms.Color FirstCompetitorFocus7Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[6].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the second competitor and factor 7. A second competitor saved with
        /// the codes of factors 3 to 7 shows the check here.
        /// </summary>
        public string SecondCompetitorFocus7
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {


                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[6].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for SecondCompetitorFocus7, green with that check.
        /// </summary>
        public Xamarin.Forms.Color SecondCompetitorFocus7Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[6].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the third competitor and factor 7. It uses availableCodes[6],
        /// matching the Focus7 header.
        /// </summary>
        public string ThirdCompetitorFocus7
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[6].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for ThirdCompetitorFocus7. It is raised as
        /// "ThirdCompetitorFocus7Color".
        /// </summary>
        public Xamarin.Forms.Color ThirdCompetitorFocus7Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[6].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the first competitor and factor 8, the last column, from
        /// availableCodes[7].
        /// </summary>
        public string FirstCompetitorFocus8
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[7].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for FirstCompetitorFocus8, black whenever the factor count is not
        /// exactly eight.
        /// </summary>
        public Xamarin.Forms.Color FirstCompetitorFocus8Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[7].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the second competitor and factor 8. It uses index 7, which the
        /// count check guarantees exists.
        /// </summary>
        public string SecondCompetitorFocus8
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {


                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[7].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for SecondCompetitorFocus8. It is refreshed by the
        /// "SecondCompetitorFocus8" toggle.
        /// </summary>
        public Xamarin.Forms.Color SecondCompetitorFocus8Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[7].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// This is the cell for the third competitor and factor 8, the last of the grid cells.
        /// </summary>
        public string ThirdCompetitorFocus8
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[7].Code))
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CheckMarkNoBackground;
                    }
                    else
                    {
                        return EvteVan.Helpers.FontAwesomeIcons.CloseX;
                    }
                }
            }
        }

        /// <summary>
        /// This is the colour for ThirdCompetitorFocus8. Together with the icon cells, it completes
        /// one icon and one colour property for each of the three competitors and eight factors.
        /// </summary>
        public Xamarin.Forms.Color ThirdCompetitorFocus8Color
        {
            get
            {
                if (availableCodes.Count != 8)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[7].Code))
                    {
                        return Helpers.JalralioColors.JalralioGreen;
                    }
                    else
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// The argument is not used. Every group is reset regardless of which item changed.
        /// </summary>
        public void UpdateItemInList(SelectableItem newItem)
        {
            // This loops over the GroupedItems list current at the time of the call, which
            // LoadCurrentQuestion may have replaced. On the overview step that list is empty, so
            // nothing is reset.
            foreach (var gr in GroupedItems)
            {
                gr.ResetItems();
            }
        } 

        /// <summary>
        /// Completion is decided entirely by the business plan, not by the ticks currently held in
        /// this view model.
        /// </summary>
        public override async Task<bool> IsComplete()
        {
            // The method awaits nothing, so its task completes at once with whatever the business
            // plan reports.
            return (BusinessPlan.IsCompetitiveFocusComplete());
        }

        /// <summary>
        /// This is the required number of ticks per competitor. The save checks compare against the
        /// literal 5, so changing this field alone does not change what is accepted.
        /// </summary>
        public static int NUM_ITEMS_TO_SELECT = 5;

        /// <summary>
        /// Builds the eight-factor list from the customer analysis buying factors, keeping their
        /// stored order. That order fixes which factor each Focus1 to Focus8 column shows. The
        /// labels are looked up by code in the full option list.
        /// </summary>
        public override async Task InitAsync()
        {
            // The full option list is fetched once and used only for label lookup. Grouping in
            // LoadCurrentQuestion uses the four category lists instead.
            var list = Localization.LocalizationConstants.CustomerPreferencesAllOptions();
            // The factors are appended without clearing availableCodes. The overview properties
            // show content only while the list holds exactly eight entries.
            foreach (var b in BusinessPlan.CustomerAnalysis.BuyingFactors)
            {
                var label = Localization.LocalizationConstants.FindLabelByCode(b.ValueCode, list);
                // Each factor becomes one item keyed by its code. If BuyingFactors held a code
                // twice, there would be two items with that code, and the FindIndex in
                // LoadCurrentQuestion would only ever re-tick the first.
                availableCodes.Add(new SelectableItem(b.ValueCode, label));
            }

            // Direct indexing requires the competitive analysis to hold at least three
            // competitors. Fewer than three throws here, before any question is loaded.
            FirstCompetitor = BusinessPlan.CompetitiveAnalysis.Competitors[0];
            // Each competitor's focus codes are loaded once, up front. After that, both the
            // picking steps and the overview work on these in-memory lists until step 3 saves
            // them.
            FirstCompetitor.LoadFocusCodes();
            // The second and third competitors are taken from positions 1 and 2 in the same way.
            // The overview save writes them back to those same positions.
            SecondCompetitor = BusinessPlan.CompetitiveAnalysis.Competitors[1];
            SecondCompetitor.LoadFocusCodes();
            ThirdCompetitor = BusinessPlan.CompetitiveAnalysis.Competitors[2];
            ThirdCompetitor.LoadFocusCodes();

            // SelectedItems receives the same SelectableItem instances as availableCodes, not
            // copies. Changing IsSelected through either list is therefore visible through the
            // other.
            foreach (var it in availableCodes)
            {
                // Order is kept, so SelectedItems[i] is the same object as availableCodes[i] for
                // each i.
                SelectedItems.Add(it);
            }


            // The first screen is built for whatever CurrentIndex holds at this point. This class
            // only reads CurrentIndex and never sets it.
            LoadCurrentQuestion();
        }

        /// <summary>
        /// Returns a success flag and a message. The message is the localized select-five text when
        /// a picking step is refused, and an empty string otherwise. It acts on the step in
        /// CurrentIndex.
        /// </summary>
        public override async Task<(bool, string)> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {
           
            // CurrentIndex 0, 1 and 2 are the picking steps for the first, second and third
            // competitor. Index 3 is the overview grid, where the result is committed.
            switch (CurrentIndex)
            {
                case 0:
                    // The competitor's codes are replaced by the current ticks before the count is
                    // checked. A step rejected for not having exactly five ticks still leaves
                    // those ticks stored on the competitor. For example, picking four items
                    // returns false, but the competitor now holds those four codes.
                    FirstCompetitor.FocusCodes.Clear();
                    // ToList snapshots the ticked items in SelectedItems order, which is
                    // buying-factor order, so the stored codes follow factor order rather than the
                    // order of ticking. Ticking factors 6, 2, 4, 1 and 8 stores the codes of 1, 2,
                    // 4, 6 and 8.
                    foreach (var sel in SelectedItems.Where(i => i.IsSelected).ToList())
                    {
                        FirstCompetitor.FocusCodes.Add(sel.Code);
                    }
                    // The check requires exactly five ticked items, the same number as
                    // NUM_ITEMS_TO_SELECT. Both four and six are refused with the same message.
                    if (SelectedItems.FindAll(i => i.IsSelected).Count != 5)
                    {
                        // The early return skips the break, so nothing else runs. The competitor
                        // keeps the partial ticks until that step is saved again.
                        return (false, Localization.AppResources.TextSelect5Items);
                    }
                    // A count of exactly five falls through to the final return with true and an
                    // empty message.
                    break;
                // This works the same as case 0 but writes into SecondCompetitor.
                case 1:
                    SecondCompetitor.FocusCodes.Clear();
                    foreach (var sel in SelectedItems.Where(i => i.IsSelected).ToList())
                    {
                        SecondCompetitor.FocusCodes.Add(sel.Code);
                    }
                    // For example, six ticks on the second competitor's step store six codes and
                    // return false.
                    if (SelectedItems.FindAll(i => i.IsSelected).Count != 5)
                    {
                        return (false, Localization.AppResources.TextSelect5Items);
                    }
                    break;
                // This is the third competitor's picking step, with the same replace-then-check
                // order.
                case 2:
                    ThirdCompetitor.FocusCodes.Clear();
                    foreach (var sel in SelectedItems.Where(i => i.IsSelected).ToList())
                    {
                        ThirdCompetitor.FocusCodes.Add(sel.Code);
                    }
                    if (SelectedItems.FindAll(i => i.IsSelected).Count != 5)
                    {
                        return (false, Localization.AppResources.TextSelect5Items);
                    }
                    break;
                // Only the overview step persists anything. The per-competitor codes are saved
                // first, and then the plan's competitor list is rebuilt from the three held
                // references in order. Any competitor beyond the third is dropped from the list at
                // this point.
                case 3:
                    // Each competitor's codes are saved in turn before the list is touched. They
                    // are saved as the picking steps and any overview toggles left them, and the
                    // count of five is not checked again here.
                    FirstCompetitor.SaveFocusCodes();
                    SecondCompetitor.SaveFocusCodes();
                    ThirdCompetitor.SaveFocusCodes();
                    // Clearing and re-adding puts the three held references back at positions 0, 1
                    // and 2, the positions InitAsync reads. A later InitAsync therefore finds the
                    // same competitors.
                    BusinessPlan.CompetitiveAnalysis.Competitors.Clear();
                    BusinessPlan.CompetitiveAnalysis.Competitors.Add(FirstCompetitor);
                    BusinessPlan.CompetitiveAnalysis.Competitors.Add(SecondCompetitor);
                    BusinessPlan.CompetitiveAnalysis.Competitors.Add(ThirdCompetitor);

                    // The "completed" activity is recorded only the first time this section is
                    // finished. The section is queued for upload on every pass through the
                    // overview, including later edits.
                    if (!await Helpers.LocalDbHelper.Instance.DoesActivityTypeExist(Jalralio.Common.enums.BpSection.CompetitiveAnalysisFocusOffered))
                    {
                        // The existence check looks only at the section type, so one stored
                        // "completed" activity stops any further ones for this section.
                        await Helpers.LocalDbHelper.Instance.SaveActivityLocally(new Activities(Jalralio.Common.enums.BpSection.CompetitiveAnalysisFocusOffered) { Event = "completed" });
                    }
                    SecureStorageService.Instance.AddSectionToBeUploaded(Jalralio.Common.enums.BpSection.CompetitiveAnalysisFocusOffered, true);
                    break;
            }

            


            // Indexes outside 0 to 3 fall through the switch and count as a successful save.
            return (true, string.Empty);

        }

        /// <summary>
        /// Rebuilds the screen for CurrentIndex. It clears every tick, groups the factors for a
        /// picking step, and then re-ticks the codes the current competitor already holds. This
        /// lets moving back and forth between competitors show each one's own selection.
        /// </summary>
        public override void LoadCurrentQuestion()
        {

            // All ticks are cleared through availableCodes, which shares its instances with
            // SelectedItems. Without this, ticks from the previous competitor would carry over
            // into the next one.
            foreach (var item in availableCodes.ToList())
            {
                item.IsSelected = false;
            }
            // The old list is emptied first. Steps 0 to 2 then assign a new list, while step 3
            // keeps this empty one.
            GroupedItems.Clear();
            // This stays null for step 3 and for any index outside 0 to 3, which skips the title
            // and re-tick block after the switch.
            Jalralio.Common.Models.Competitor theCompetitor = null;
            // The title resource is split on commas. The picking steps use titleSpans[0] before
            // the competitor name and titleSpans[1] after it, so the resource text must contain at
            // least one comma.
            var titleSpans = Localization.AppResources.CompetitorFocusListTitle.Split(',');


            // The formatted title is started on every call, but it is only assigned to Title when
            // a competitor is chosen.
            var focusListTitle = new FormattedString();
            Localization.LocalizationSpans.Add(focusListTitle.Spans, titleSpans[0]);

            // These four lists are new on each call, so the Clear calls inside each case act on
            // lists that are already empty.
            var quality = new List<SelectableItem>();
            var customerService = new List<SelectableItem>();
            var location = new List<SelectableItem>();
            var price = new List<SelectableItem>();

            // The four category option lists are fetched on every call and are used only to
            // classify factors by code.
            var qualities = Localization.LocalizationConstants.CustomerPreferencesQualities();
            var customerServices = Localization.LocalizationConstants.CustomerPreferencesCustomerServices();
            var locations = Localization.LocalizationConstants.CustomerPreferencesLocation();
            var prices = Localization.LocalizationConstants.CustomerPreferencesPrices();

            switch (CurrentIndex)
            {
                case 0:
                    quality.Clear();
                    customerService.Clear();
                    location.Clear();
                    price.Clear();
                    // After the switch, this competitor's stored codes are re-ticked and its name
                    // goes into the title.
                    theCompetitor = FirstCompetitor;

                    // Each factor goes into the first category whose option list contains its
                    // code, tested in the order quality, customer service, location, price. A code
                    // listed in two categories shows only under the first. A code found in none of
                    // the four lists is left out of the picker entirely, although it can still be
                    // ticked from stored codes.
                    foreach (var factor in SelectedItems)
                    {
                        // FirstOrDefault returns null when no option has the code, which sends the
                        // factor on to the next category test.
                        if (qualities.FirstOrDefault(x => x.Code == factor.Code) != null)
                        {
                            quality.Add(factor);
                        }
                        else if (customerServices.FirstOrDefault(x => x.Code == factor.Code) != null)
                        {
                            customerService.Add(factor);
                        }
                        else if (locations.FirstOrDefault(x => x.Code == factor.Code) != null)
                        {
                            location.Add(factor);
                        }
                        else if (prices.FirstOrDefault(x => x.Code == factor.Code) != null)
                        {
                            price.Add(factor);
                        }
                    }                   
                    // A new list replaces the one cleared above, so OnPropertyChanged is needed
                    // for the view to pick it up. Groups are shown in the order price, service,
                    // quality, location, and any empty category gets no header.
                    GroupedItems = new List<Grouping<string, SelectableItem>>();
                    // For example, three price codes, two service codes and three quality codes
                    // give three groups, with price first and no location header.
                    if (price.Count != 0)
                    {
                        GroupedItems.Add(new Grouping<string, SelectableItem>(Localization.AppResources.CompetitorsComparisonCompetitiveList0, price));
                    }
                    if (customerService.Count != 0)
                    {
                        GroupedItems.Add(new Grouping<string, SelectableItem>(Localization.AppResources.CompetitorsComparisonCompetitiveList1, customerService));
                    }
                    if (quality.Count != 0)
                    {
                        GroupedItems.Add(new Grouping<string, SelectableItem>(Localization.AppResources.CompetitorsComparisonCompetitiveList2, quality));
                    }
                    if (location.Count != 0)
                    {
                        GroupedItems.Add(new Grouping<string, SelectableItem>(Localization.AppResources.CompetitorsComparisonCompetitiveList3, location));
                    }
                    OnPropertyChanged(nameof(GroupedItems));
                    // The first competitor's step hides the back button. The second and third
                    // steps show and enable it.
                    IsBackButtonVisible = false;
                    break;
                // This builds the same grouping as step 0 from the same items. Only the competitor
                // differs, and with it the re-ticked codes and the name in the title.
                case 1:
                    quality.Clear();
                    customerService.Clear();
                    location.Clear();
                    price.Clear();
                    theCompetitor = SecondCompetitor;
                    foreach (var factor in SelectedItems)
                    {
                        if (qualities.FirstOrDefault(x => x.Code == factor.Code) != null)
                        {
                            quality.Add(factor);
                        }
                        else if (customerServices.FirstOrDefault(x => x.Code == factor.Code) != null)
                        {
                            customerService.Add(factor);
                        }
                        else if (locations.FirstOrDefault(x => x.Code == factor.Code) != null)
                        {
                            location.Add(factor);
                        }
                        else if (prices.FirstOrDefault(x => x.Code == factor.Code) != null)
                        {
                            price.Add(factor);
                        }
                    }

                    GroupedItems = new List<Grouping<string, SelectableItem>>();
                    if (price.Count != 0)
                    {
                        GroupedItems.Add(new Grouping<string, SelectableItem>(Localization.AppResources.CompetitorsComparisonCompetitiveList0, price));
                    }
                    if (customerService.Count != 0)
                    {
                        GroupedItems.Add(new Grouping<string, SelectableItem>(Localization.AppResources.CompetitorsComparisonCompetitiveList1, customerService));
                    }
                    if (quality.Count != 0)
                    {
                        GroupedItems.Add(new Grouping<string, SelectableItem>(Localization.AppResources.CompetitorsComparisonCompetitiveList2, quality));
                    }
                    if (location.Count != 0)
                    {
                        GroupedItems.Add(new Grouping<string, SelectableItem>(Localization.AppResources.CompetitorsComparisonCompetitiveList3, location));
                    }

                    OnPropertyChanged(nameof(GroupedItems));
                    // Step 1 makes the back button enabled and visible again after step 0 hid it.
                    IsBackButtonEnabled = true;
                    IsBackButtonVisible = true;
                    break;
                // This is the third competitor's picking step. The grouping is identical, and the
                // back button stays enabled and visible.
                case 2:
                    quality.Clear();
                    customerService.Clear();
                    location.Clear();
                    price.Clear();
                    theCompetitor = ThirdCompetitor;
                    foreach (var factor in SelectedItems)
                    {
                        if (qualities.FirstOrDefault(x => x.Code == factor.Code) != null)
                        {
                            quality.Add(factor);
                        }
                        else if (customerServices.FirstOrDefault(x => x.Code == factor.Code) != null)
                        {
                            customerService.Add(factor);
                        }
                        else if (locations.FirstOrDefault(x => x.Code == factor.Code) != null)
                        {
                            location.Add(factor);
                        }
                        else if (prices.FirstOrDefault(x => x.Code == factor.Code) != null)
                        {
                            price.Add(factor);
                        }
                    }

                    GroupedItems = new List<Grouping<string, SelectableItem>>();
                    if (price.Count != 0)
                    {
                        GroupedItems.Add(new Grouping<string, SelectableItem>(Localization.AppResources.CompetitorsComparisonCompetitiveList0, price));
                    }
                    if (customerService.Count != 0)
                    {
                        GroupedItems.Add(new Grouping<string, SelectableItem>(Localization.AppResources.CompetitorsComparisonCompetitiveList1, customerService));
                    }
                    if (quality.Count != 0)
                    {
                        GroupedItems.Add(new Grouping<string, SelectableItem>(Localization.AppResources.CompetitorsComparisonCompetitiveList2, quality));
                    }
                    if (location.Count != 0)
                    {
                        GroupedItems.Add(new Grouping<string, SelectableItem>(Localization.AppResources.CompetitorsComparisonCompetitiveList3, location));
                    }
                    OnPropertyChanged(nameof(GroupedItems));
                    IsBackButtonEnabled = true;
                    IsBackButtonVisible = true;
                    break;
                // The overview sets a plain title and leaves theCompetitor null. As a result, no
                // ticks are restored and the focus title spans are not used.
                case 3:
                    // The overview title is a plain resource string, not the formatted competitor
                    // title built above.
                    Title = Localization.AppResources.CompetitorFocusOverview;
                    
                    // The back button is hidden on the overview, and its enabled flag is left as
                    // step 1 or step 2 set it.
                    IsBackButtonVisible = false;
                    break;

            }

            // Only steps 0 to 2 reach this block.
            if (theCompetitor != null)
            {
                // The title becomes titleSpans[0], then the competitor's name in bold, then
                // titleSpans[1]. A resource "X,Y" therefore shows as X, the name, then Y, with the
                // comma dropped, and any text after a second comma is not shown.
                focusListTitle.Spans.Add(new Span { Text = theCompetitor.Name, FontAttributes = FontAttributes.Bold });
                focusListTitle.Spans.Add(new Span { Text = titleSpans[1] });

                Title = focusListTitle;

                // Stored codes that match none of the buying factors are skipped by the index
                // check, so they are never shown as ticked. They are, however, overwritten by the
                // next save of that step.
                if (theCompetitor?.FocusCodes != null)
                {
                    foreach (var item in theCompetitor?.FocusCodes)
                    {
                        // FindIndex returns the first item with the code, or -1 when no item has
                        // it.
                        var index = SelectedItems.FindIndex(i => i.Code == item);
                        if (index >= 0)
                        {
                            // The item is the same object shown in the grouped picker, so the tick
                            // appears there as well.
                            SelectedItems[index].IsSelected = true;
                        }
                    }
                }
            }

            // This is raised after the ticks are restored, so the list is redrawn with the final
            // selection state.
            OnPropertyChanged(nameof(SelectedItems));
        }

        /// <summary>
        /// Flips one competitor's tick for one of the eight overview factors. The command parameter
        /// must be the exact name of a grid property, such as "SecondCompetitorFocus4". The
        /// matching case picks the competitor from the prefix and the factor index from the digit
        /// minus one. Focus4, for example, maps to availableCodes[3].
        /// </summary>
        private void toggleItem(object s)
        {
            // A null parameter throws here at ToString. The cases index availableCodes without
            // checking its count and dereference the competitors, so InitAsync must first have
            // loaded eight factors and three competitors.
            switch (s.ToString())
            {
                // Case order here does not matter. Each case only tests membership and adds or
                // removes a single code, so a tick can make a competitor hold more or fewer than
                // five codes. Nothing in this method enforces the count of five.
                case "FirstCompetitorFocus1":
                    // Factor 1 maps to availableCodes[0]. If the first competitor holds five codes
                    // including it, one tap leaves four and shows the cross, and a second tap adds
                    // it back for five again.
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[0].Code))
                    {
                        FirstCompetitor.FocusCodes.Remove(availableCodes[0].Code);
                    }
                    else
                    {
                        FirstCompetitor.FocusCodes.Add(availableCodes[0].Code);
                    }
                    break;
                // This case handles the second competitor and factor 1. It leads to
                // SecondCompetitorFocus1 and its colour being raised.
                case "SecondCompetitorFocus1":
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[0].Code))
                    {
                        SecondCompetitor.FocusCodes.Remove(availableCodes[0].Code);
                    }
                    else
                    {
                        SecondCompetitor.FocusCodes.Add(availableCodes[0].Code);
                    }
                    break;
                // This case handles the third competitor and factor 1, at index 0.
                case "ThirdCompetitorFocus1":
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[0].Code))
                    {
                        ThirdCompetitor.FocusCodes.Remove(availableCodes[0].Code);
                    }
                    else
                    {
                        ThirdCompetitor.FocusCodes.Add(availableCodes[0].Code);
                    }
                    break;

                // Factor 7 maps to availableCodes[6] for the first competitor.
                case "FirstCompetitorFocus7":
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[6].Code))
                    {
                        FirstCompetitor.FocusCodes.Remove(availableCodes[6].Code);
                    }
                    else
                    {
                        FirstCompetitor.FocusCodes.Add(availableCodes[6].Code);
                    }
                    break;
                // This case handles the second competitor and factor 7, at index 6.
                case "SecondCompetitorFocus7":
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[6].Code))
                    {
                        SecondCompetitor.FocusCodes.Remove(availableCodes[6].Code);
                    }
                    else
                    {
                        SecondCompetitor.FocusCodes.Add(availableCodes[6].Code);
                    }
                    break;
                // This case handles the third competitor and factor 7. Adding the code here can
                // give the third competitor six codes, and the overview save keeps them.
                case "ThirdCompetitorFocus7":
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[6].Code))
                    {
                        ThirdCompetitor.FocusCodes.Remove(availableCodes[6].Code);
                    }
                    else
                    {
                        ThirdCompetitor.FocusCodes.Add(availableCodes[6].Code);
                    }
                    break;

                // Factor 5 maps to availableCodes[4] for the first competitor.
                case "FirstCompetitorFocus5":
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[4].Code))
                    {
                        FirstCompetitor.FocusCodes.Remove(availableCodes[4].Code);
                    }
                    else
                    {
                        FirstCompetitor.FocusCodes.Add(availableCodes[4].Code);
                    }
                    break;
                // This case handles the second competitor and factor 5, at index 4.
                case "SecondCompetitorFocus5":
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[4].Code))
                    {
                        SecondCompetitor.FocusCodes.Remove(availableCodes[4].Code);
                    }
                    else
                    {
                        SecondCompetitor.FocusCodes.Add(availableCodes[4].Code);
                    }
                    break;
                // This case handles the third competitor and factor 5, at index 4.
                case "ThirdCompetitorFocus5":
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[4].Code))
                    {
                        ThirdCompetitor.FocusCodes.Remove(availableCodes[4].Code);
                    }
                    else
                    {
                        ThirdCompetitor.FocusCodes.Add(availableCodes[4].Code);
                    }
                    break;


                // Factor 8 maps to availableCodes[7], the last factor, for the first competitor.
                case "FirstCompetitorFocus8":
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[7].Code))
                    {
                        FirstCompetitor.FocusCodes.Remove(availableCodes[7].Code);
                    }
                    else
                    {
                        FirstCompetitor.FocusCodes.Add(availableCodes[7].Code);
                    }
                    break;
                // This case handles the second competitor and factor 8, at index 7.
                case "SecondCompetitorFocus8":
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[7].Code))
                    {
                        SecondCompetitor.FocusCodes.Remove(availableCodes[7].Code);
                    }
                    else
                    {
                        SecondCompetitor.FocusCodes.Add(availableCodes[7].Code);
                    }
                    break;
                // This case handles the third competitor and factor 8, at index 7.
                case "ThirdCompetitorFocus8":
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[7].Code))
                    {
                        ThirdCompetitor.FocusCodes.Remove(availableCodes[7].Code);
                    }
                    else
                    {
                        ThirdCompetitor.FocusCodes.Add(availableCodes[7].Code);
                    }
                    break;


                // Factor 3 maps to availableCodes[2] for the first competitor.
                case "FirstCompetitorFocus3":
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[2].Code))
                    {
                        FirstCompetitor.FocusCodes.Remove(availableCodes[2].Code);
                    }
                    else
                    {
                        FirstCompetitor.FocusCodes.Add(availableCodes[2].Code);
                    }
                    break;
                // This case handles the second competitor and factor 3, at index 2.
                case "SecondCompetitorFocus3":
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[2].Code))
                    {
                        SecondCompetitor.FocusCodes.Remove(availableCodes[2].Code);
                    }
                    else
                    {
                        SecondCompetitor.FocusCodes.Add(availableCodes[2].Code);
                    }
                    break;
                // This case handles the third competitor and factor 3, at index 2.
                case "ThirdCompetitorFocus3":
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[2].Code))
                    {
                        ThirdCompetitor.FocusCodes.Remove(availableCodes[2].Code);
                    }
                    else
                    {
                        ThirdCompetitor.FocusCodes.Add(availableCodes[2].Code);
                    }
                    break;


                // Factor 6 maps to availableCodes[5] for the first competitor.
                case "FirstCompetitorFocus6":
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[5].Code))
                    {
                        FirstCompetitor.FocusCodes.Remove(availableCodes[5].Code);
                    }
                    else
                    {
                        FirstCompetitor.FocusCodes.Add(availableCodes[5].Code);
                    }
                    break;
                // This case handles the second competitor and factor 6, at index 5.
                case "SecondCompetitorFocus6":
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[5].Code))
                    {
                        SecondCompetitor.FocusCodes.Remove(availableCodes[5].Code);
                    }
                    else
                    {
                        SecondCompetitor.FocusCodes.Add(availableCodes[5].Code);
                    }
                    break;
                // This case handles the third competitor and factor 6, at index 5.
                case "ThirdCompetitorFocus6":
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[5].Code))
                    {
                        ThirdCompetitor.FocusCodes.Remove(availableCodes[5].Code);
                    }
                    else
                    {
                        ThirdCompetitor.FocusCodes.Add(availableCodes[5].Code);
                    }
                    break;

                // Factor 4 maps to availableCodes[3] for the first competitor.
                case "FirstCompetitorFocus4":
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[3].Code))
                    {
                        FirstCompetitor.FocusCodes.Remove(availableCodes[3].Code);
                    }
                    else
                    {
                        FirstCompetitor.FocusCodes.Add(availableCodes[3].Code);
                    }
                    break;
                // This case handles the second competitor and factor 4, at index 3.
                case "SecondCompetitorFocus4":
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[3].Code))
                    {
                        SecondCompetitor.FocusCodes.Remove(availableCodes[3].Code);
                    }
                    else
                    {
                        SecondCompetitor.FocusCodes.Add(availableCodes[3].Code);
                    }
                    break;
                // This case handles the third competitor and factor 4, at index 3.
                case "ThirdCompetitorFocus4":
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[3].Code))
                    {
                        ThirdCompetitor.FocusCodes.Remove(availableCodes[3].Code);
                    }
                    else
                    {
                        ThirdCompetitor.FocusCodes.Add(availableCodes[3].Code);
                    }
                    break;

                // Factor 2 maps to availableCodes[1] for the first competitor.
                case "FirstCompetitorFocus2":
                    if (FirstCompetitor.FocusCodes.Contains(availableCodes[1].Code))
                    {
                        FirstCompetitor.FocusCodes.Remove(availableCodes[1].Code);
                    }
                    else
                    {
                        FirstCompetitor.FocusCodes.Add(availableCodes[1].Code);
                    }
                    break;
                // This case handles the second competitor and factor 2, at index 1.
                case "SecondCompetitorFocus2":
                    if (SecondCompetitor.FocusCodes.Contains(availableCodes[1].Code))
                    {
                        SecondCompetitor.FocusCodes.Remove(availableCodes[1].Code);
                    }
                    else
                    {
                        SecondCompetitor.FocusCodes.Add(availableCodes[1].Code);
                    }
                    break;
                // This case handles the third competitor and factor 2, at index 1. It is the last
                // of the 24 cases, one for each competitor and factor.
                case "ThirdCompetitorFocus2":
                    if (ThirdCompetitor.FocusCodes.Contains(availableCodes[1].Code))
                    {
                        ThirdCompetitor.FocusCodes.Remove(availableCodes[1].Code);
                    }
                    else
                    {
                        ThirdCompetitor.FocusCodes.Add(availableCodes[1].Code);
                    }
                    break;
            }
            // Change notifications are raised for the parameter name and for that name plus
            // "Color". The string therefore has to match both property names exactly, or the icon
            // and its colour will not refresh. A name with no matching case changes nothing but
            // still raises both notifications.
            OnPropertyChanged(s.ToString());
            // This concatenates the parameter's string form, so "ThirdCompetitorFocus6" raises
            // "ThirdCompetitorFocus6Color".
            OnPropertyChanged(s + "Color");
        }
    }
}
