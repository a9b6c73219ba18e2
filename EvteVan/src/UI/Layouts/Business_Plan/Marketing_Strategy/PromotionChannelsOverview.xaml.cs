/*
 * Builds a table in code that lists the view model's items against three tappable icon columns,
 * and updates an icon when it is tapped. The constructor creates an empty grid and passes the view
 * to the view model through Overview. RefreshView rebuilds the grid from viewModel.ItemsInList
 * after ClearGrid has wiped it and the view model's three position maps. Each icon label gets a
 * ClassId such as "ChannelEducate2", which RefreshView also records in the matching map with its
 * zero-based item index. ToggleItem sends that ClassId back to the view model and copies the icon
 * and colour the view model then exposes onto the tapped label.
 */
using System;
using EvteVan.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvteVan.Localization;

namespace EvteVan.UI.Layouts.Business_Plan.Marketing_Strategy
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionChannelsOverview : ScrollView
    {
        /// <summary>
        /// Shared with the view model: RefreshView reads items, icons and colours from it, and it
        /// holds the ClassId-to-index maps that RefreshView fills.
        /// </summary>
        PromotionChannelsViewModel viewModel;

        public PromotionChannelsOverview(PromotionChannelsViewModel promotionChannelsViewModel)
        {
            InitializeComponent();
            // Zero spacing lets the one-unit separator rows and columns meet the cells without
            // gaps.
            gridLayout = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            viewModel = promotionChannelsViewModel;
            // Runs last, once viewModel and gridLayout are both assigned, so anything it triggers
            // on this view finds them set.
            viewModel.Overview(this);
        }

        //Variable
        Grid gridLayout;
        /// <summary>
        /// Resets the grid and the view model's position maps so that RefreshView can build
        /// everything again from an empty state, and restores the title text.
        /// </summary>
        void ClearGrid()
        {
            gridLayout.ColumnDefinitions.Clear();
            gridLayout.RowDefinitions.Clear();
            gridLayout.Children.Clear();
            // The maps must be emptied here because RefreshView adds the same keys again on every
            // call.
            viewModel.PositionChannelAwareness.Clear();
            viewModel.PositionChannelEducate.Clear();
            viewModel.PositionChannelStayInTouch.Clear();
            viewModel.Title = viewModel.setTitle(AppResources.PromotionChannelsStep4Title);
        }

        /// <summary>
        /// Lays out nine columns and two header rows, then adds a 50-high data row and a 1-high
        /// separator row per item. For n items the grid has 2n + 2 rows: row 0 holds the slanted
        /// titles, odd rows are lines and item k (from 1) sits in row 2k.
        /// </summary>
        public void RefreshView()
        {
            ClearGrid();
            // rows tracks the separator row above the current item and rowsAdd its data row; both
            // advance by two per item.
            int rows = 1;
            int rowsAdd = 2;
            int totalRowValue = viewModel.ItemsInList.Count;
            // Column 0 takes the remaining width for item text, and the 1-wide columns 1, 3 and 5
            // carry the vertical lines between the 50-wide icon columns 2, 4 and 6.
            gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            // Row 0 is the 80-high title band and row 1 the top horizontal line.
            gridLayout.RowDefinitions.Add(new RowDefinition { Height = 80 });
            gridLayout.RowDefinitions.Add(new RowDefinition { Height = 1 });
            //tao title cho cac cot
            gridLayout.Children.Add(new BoxView
            {
                WidthRequest = 1,
                MinimumHeightRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                Rotation = 40,
                Margin = new Thickness(10, 0, 0, -10),
                BackgroundColor = JalralioColors.AxisGray
            }, 1, 3, 0, 1);
            // Each rotated title is placed one column pair to the right of its slanted divider and
            // pulled back with a -39 margin, so NoWrap keeps the text on a single slanted line.
            gridLayout.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                Rotation = -50,
                Margin = new Thickness(-39, 13),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.NoWrap,
                Text = AppResources.TitleTableMarketin1
            }, 3, 5, 0, 1);
            gridLayout.Children.Add(new BoxView
            {
                WidthRequest = 1,
                MinimumHeightRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                Rotation = 40,
                Margin = new Thickness(10, 0, 0, -10),
                BackgroundColor = JalralioColors.AxisGray
            }, 3, 5, 0, 1);
            gridLayout.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                Rotation = -50,
                Margin = new Thickness(-39, 13),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.NoWrap,
                Text = AppResources.TitleTableMarketin2
            }, 5, 7, 0, 1);
            gridLayout.Children.Add(new BoxView
            {
                WidthRequest = 1,
                MinimumHeightRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                Rotation = 40,
                Margin = new Thickness(10, 0, 0, -10),
                BackgroundColor = JalralioColors.AxisGray
            }, 5, 7, 0, 1);
            gridLayout.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                Rotation = -50,
                Margin = new Thickness(-39, 13),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.NoWrap,
                Text = AppResources.TitleTableMarketin3
            }, 7, 9, 0, 1);
            //het

            //Data
            if (totalRowValue > 0)
            {
                // For n = 3 this adds rows 2 to 7, giving eight row definitions with data in rows
                // 2, 4 and 6.
                for (var i = 1; i <= totalRowValue; i++)
                {
                    gridLayout.RowDefinitions.Add(new RowDefinition { Height = 50 });
                    gridLayout.RowDefinitions.Add(new RowDefinition { Height = 1 });
                }



                for (var i = 1; i <= totalRowValue; i++)
                {
                    // Keys match the ClassId given to each icon label below, so the view model can
                    // turn a tapped label back into index i-1.
                    viewModel.PositionChannelAwareness.Add("ChannelAwareness" + i.ToString(),i-1);
                    viewModel.PositionChannelEducate.Add("ChannelEducate" + i.ToString(), i-1);
                    viewModel.PositionChannelStayInTouch.Add("ChannelStayInTouch" + i.ToString(),i- 1);

                    // Horizontal line in the separator row above this item, spanning the text
                    // column through the last icon column.
                    gridLayout.Children.Add(new BoxView
                    {
                        HeightRequest = 1,
                        BackgroundColor = JalralioColors.AxisGray
                    }, 0, 7, rows, rows + 1);

                    gridLayout.Children.Add(new Label
                    {
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        VerticalOptions = LayoutOptions.Center,
                        LineBreakMode = LineBreakMode.WordWrap,
                        Text = viewModel.ItemsInList[i - 1].DisplayValue
                    }, 0, 1, rowsAdd, rowsAdd + 1);

                    // ClassId is the only link between a tapped label and its item; ToggleItem
                    // passes it to the view model unchanged.
                    FontAwesomeLabel channelAwareness = new FontAwesomeLabel
                    {
                        Text = viewModel.ChannelAwarenessPosition(i - 1),
                        TextColor = viewModel.ChannelAwarenessColorPosition(i - 1),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        ClassId = "ChannelAwareness" + i.ToString()
                    };
                    var tapToggleChannelAwareness = new TapGestureRecognizer();
                    tapToggleChannelAwareness.Tapped += ToggleItem;
                    channelAwareness.GestureRecognizers.Add(tapToggleChannelAwareness);
                    gridLayout.Children.Add(channelAwareness, 2, 3, rowsAdd, rowsAdd + 1);

                    FontAwesomeLabel channelEducate = new FontAwesomeLabel
                    {
                        Text = viewModel.ChannelEducatePosition(i - 1),
                        TextColor = viewModel.ChannelEducateColorPosition(i - 1),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        ClassId = "ChannelEducate" + i.ToString()
                    };
                    var tapToggleChannelEducate = new TapGestureRecognizer();
                    tapToggleChannelEducate.Tapped += ToggleItem;
                    channelEducate.GestureRecognizers.Add(tapToggleChannelEducate);
                    gridLayout.Children.Add(channelEducate, 4, 5, rowsAdd, rowsAdd + 1);

                    FontAwesomeLabel channelStayInTouch = new FontAwesomeLabel
                    {
                        Text = viewModel.ChannelStayInTouchPosition(i - 1),
                        TextColor = viewModel.ChannelStayInTouchColorPosition(i - 1),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        ClassId = "ChannelStayInTouch" + i.ToString()
                    };
                    var tapToggleChannelStayInTouch = new TapGestureRecognizer();
                    tapToggleChannelStayInTouch.Tapped += ToggleItem;
                    channelStayInTouch.GestureRecognizers.Add(tapToggleChannelStayInTouch);
                    gridLayout.Children.Add(channelStayInTouch, 6, 7, rowsAdd, rowsAdd + 1);

                    // Steps past this item's data row and the separator below it.
                    rows += 2;
                    rowsAdd += 2;
                }
                // After the loop rows equals 2n + 1, the last separator row, so this draws the
                // bottom line (row 7 for n = 3).
                gridLayout.Children.Add(new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = JalralioColors.AxisGray
                }, 0, 7, rows, rows + 1);

                // Vertical lines run from the top line, row 1, through the last data row; the
                // bottom bound 2n + 1 is exclusive, so for n = 3 they cover rows 1 to 6.
                gridLayout.Children.Add(new BoxView
                {
                    WidthRequest = 1,
                    BackgroundColor = JalralioColors.AxisGray
                }, 1, 2, 1, (2 * totalRowValue) + 1);

                gridLayout.Children.Add(new BoxView
                {
                    WidthRequest = 1,
                    BackgroundColor = JalralioColors.AxisGray
                }, 3, 4, 1, (2 * totalRowValue) + 1);

                gridLayout.Children.Add(new BoxView
                {
                    WidthRequest = 1,
                    BackgroundColor = JalralioColors.AxisGray
                }, 5, 6, 1, (2 * totalRowValue) + 1);


                // When the list is empty this is skipped, so the grid, which then holds only the
                // titles, is shown only if an earlier call already assigned it.
                Content = gridLayout;
            }

        }

        /// <summary>
        /// Tap handler shared by every icon label. A sender that is not a FontAwesomeLabel is
        /// ignored.
        /// </summary>
        void ToggleItem(object sender, EventArgs e)
        {
            var i = sender as FontAwesomeLabel;
            if (i != null)
            {
                // ToggleIcon and ToggleIconColor are read only after this call has run for this
                // label's key.
                viewModel.ToggleItem(i.ClassId);
                i.Text = viewModel.ToggleIcon;
                i.TextColor = viewModel.ToggleIconColor;
            }
        }




    }
}
