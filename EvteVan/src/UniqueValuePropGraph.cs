/*
 * Draws a two-by-two comparison chart as a Grid, with columns captioned by the IdontProvide and
 * IDoProvide resources and rows by the CompetitorsDontProvide and CompetitorsDoProvide resources.
 * Each of the four quadrants gets a colored box, a bold title and a bulleted list built from the
 * matching constructor array. The axis captions pass through boldDoAndDont so their do/don't word
 * stands out, and getBullets turns each string array into one formatted label.
 */
using System;
using Xamarin.Forms;
using EvteVan.Localization;
using EvteVan.Helpers;

namespace EvteVan
{
    public class UniqueValuePropGraph : Grid
    {
        public UniqueValuePropGraph(string[] unmetNeeds, string[] uniqueValueProps, string[] weakness, string[] metNeeds)
        {
            this.RowSpacing = 5;
            this.ColumnSpacing = 5;

            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.Center;

            // Row 0 (Auto) holds the column captions, rows 1 and 3 (40 units) hold the quadrant
            // titles, and rows 2 and 4 (equal star shares) hold the bullet lists, so each quadrant
            // spans one title row plus one list row.
            this.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition {
                    Height = GridLength.Auto,
                },
                new RowDefinition {
                    Height = 40,
                },
                new RowDefinition {
                    Height = GridLength.Star,
                },
                 new RowDefinition {
                    Height = 40,
                },
                new RowDefinition {
                    Height = new GridLength(1, GridUnitType.Star),
                }

            };

            // Column 0 carries the row captions; the three columns split the width left after two
            // 5-unit gaps in a 3:4:4 ratio, e.g. 340 wide leaves 330, giving 90, 120 and 120.
            this.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition {
                    Width = new GridLength (3, GridUnitType.Star)
                },
                new ColumnDefinition {
                    Width = new GridLength (4 , GridUnitType.Star)
                },
                new ColumnDefinition {
                    Width = new GridLength(4, GridUnitType.Star) }
            };

            BoxView upperLeftBox = new BoxView() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            BoxView upperMiddleBox = new BoxView() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            BoxView lowerMiddleBox = new BoxView() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            BoxView LowerRightBox = new BoxView() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

            upperLeftBox.BackgroundColor = JalralioColors.UnmetNeedsBoxColor;
            upperMiddleBox.BackgroundColor = JalralioColors.UniqueValuePropBoxColor;
            lowerMiddleBox.BackgroundColor = JalralioColors.WeaknessBoxColor;
            LowerRightBox.BackgroundColor = JalralioColors.MetNeedsBoxColor;

            Label labelI_ = new Label() { FormattedText = boldDoAndDont(AppResources.IdontProvide) };
            Label labelII = new Label() { FormattedText = boldDoAndDont(AppResources.IDoProvide) };

            // With these row captions, upper-left (column 1, rows 1-2) is unmet needs,
            // upper-middle the unique value proposition, lower-middle weaknesses and lower-right
            // met needs, matching the box colors and titles below.
            Label labelC_ = new Label() { FormattedText = boldDoAndDont(AppResources.CompetitorsDontProvide), VerticalOptions = LayoutOptions.Center };
            Label labelCI = new Label() { FormattedText = boldDoAndDont(AppResources.CompetitorsDoProvide), VerticalOptions = LayoutOptions.Center };

            Label unmetNeedsLabel = new Label()
            {
                Text = AppResources.UnmetNeedsLabel,
                Margin = new Thickness(5, 0),
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Label uniqueValuePropLabel = new Label()
            {
                Text = AppResources.UniqueValuePropositionLabel,
                Margin = new Thickness(5, 0),
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Label weaknessLabel = new Label()
            {
                Text = AppResources.WeaknessesLabel,
                Margin = new Thickness(5, 0),
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Center
            };

            Label metNeedsLabel = new Label()
            {
                Text = AppResources.MetNeedsLabel,
                Margin = new Thickness(5, 0),
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Center
            };

            Label unmetNeedsBulletList = new Label() { Margin = new Thickness(5, 0), FormattedText = getBullets(unmetNeeds) };
            Label uniqueValuePropsBulletList = new Label() { Margin = new Thickness(5, 0), FormattedText = getBullets(uniqueValueProps) };
            Label weaknessBulletList = new Label() { Margin = new Thickness(5, 0), FormattedText = getBullets(weakness) };
            Label metNeedsBulletList = new Label() { Margin = new Thickness(5, 0), FormattedText = getBullets(metNeeds) };

            // Children.Add takes left, right, top, bottom with exclusive right and bottom, so (1,
            // 2, 0, 1) is column 1, row 0 and (0, 1, 1, 3) spans rows 1 and 2.
            Children.Add(labelI_, 1, 2, 0, 1);
            Children.Add(labelII, 2, 3, 0, 1);

            Children.Add(labelC_, 0, 1, 1, 3);
            Children.Add(labelCI, 0, 1, 3, 5);

            // Boxes are added before the titles and lists that share their cells, so those later
            // children draw over the colored background.
            Children.Add(upperLeftBox, 1, 2, 1, 3);
            Children.Add(upperMiddleBox, 2, 3, 1, 3);
            Children.Add(lowerMiddleBox, 1, 2, 3, 5);
            Children.Add(LowerRightBox, 2, 3, 3, 5);

            Children.Add(unmetNeedsLabel, 1, 2, 1, 2);
            Children.Add(uniqueValuePropLabel, 2, 3, 1, 2);
            Children.Add(weaknessLabel, 1, 2, 3, 4);
            Children.Add(metNeedsLabel, 2, 3, 3, 4);

            Children.Add(unmetNeedsBulletList, 1, 2, 2, 3);
            Children.Add(uniqueValuePropsBulletList, 2, 3, 2, 3);
            Children.Add(weaknessBulletList, 1, 2, 4, 5);
            Children.Add(metNeedsBulletList, 2, 3, 4, 5);
        }

        /// <summary>
        /// Picks the first of "don't", "dont" or "do" found in the lowercased text, in that order;
        /// "do" is a prefix of the others, so checking it first would bold only two letters of
        /// "don't".
        /// </summary>
        FormattedString boldDoAndDont(string text)
        {
            int x = 0;
            int spanLength = 0;

            var bodyFont = Font.SystemFontOfSize(NamedSize.Small);

            FormattedString fs = new FormattedString();

            if (text.ToLower().Contains("don't"))
            {
                x = text.ToLower().IndexOf("don't");
                spanLength = 5;
            }
            else if (text.ToLower().Contains("dont"))
            {
                x = text.ToLower().IndexOf("dont");
                spanLength = 4;
            }
            else if (text.ToLower().Contains("do"))
            {
                x = text.ToLower().IndexOf("do");
                spanLength = 2;
            }
            else
            {
                // Text containing none of the three words is returned whole, converted to a
                // FormattedString with no bold part.
                return text;
            }

            fs.Spans.Add(new Span
            {
                Text = text.Substring(0, x),
                FontSize = bodyFont.FontSize
            });
            fs.Spans.Add(new Span
            {
                Text = text.Substring(x, spanLength),
                FontSize = bodyFont.FontSize,
                FontAttributes = FontAttributes.Bold
            });
            // Takes everything after the match; when the match ends the text, this span is empty.
            fs.Spans.Add(new Span
            {
                Text = text.Substring(x + spanLength, text.Length - (x + spanLength)),
                FontSize = bodyFont.FontSize
            });

            return fs;
        }

        /// <summary>
        /// Each entry becomes one span "• entry" followed by a newline, including after the last;
        /// an empty array yields an empty FormattedString.
        /// </summary>
        FormattedString getBullets(string[] bulletPointList)
        {
            string bullet = "•";

            FormattedString fs = new FormattedString();

            foreach (var item in bulletPointList)
            {
                fs.Spans.Add(new Span
                {
                    Text = $"{bullet} " + item + "\n"
                });
            }

            return fs;
        }
    }
}
