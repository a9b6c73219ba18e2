/*
 * Steps the user through five views for writing a vision: three single editors, a selection view,
 * and an overview editor that allows long-press editing. On Android, it passes builders that
 * create fresh views for each step. Other platforms get prebuilt views, with one editor instance
 * reused for the first three slots. InitAsync jumps straight to the last, overview view with redo
 * enabled when the view model reports the vision as complete. Going back or forward after that
 * resets the flow instead of entering the edit views.
 */
using System.Collections.Generic;
using Jalralio.Common.Models;
using EvteVan.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using EvteVan.Helpers;
using Jalralio.Common.enums;

namespace EvteVan
{
	public class VisionPage : SwappableContentPage<VisionViewModel>, ICustomNavigationIcon
    {
        /// <summary>
        /// These are constructed on every platform but handed to the swappable content only on the
        /// non-Android path.
        /// </summary>
        SingleEditorLayout singleEditorLayout;
        SingleEditorLayout singleEditorLayoutOverview;
        VisionSelectionLayout selectionLayout;
        public VisionPage()
        {
            Title = Localization.AppResources.VisionTitle;
            singleEditorLayout = new SingleEditorLayout();
            singleEditorLayoutOverview = new SingleEditorLayout();
            selectionLayout = new VisionSelectionLayout();

            // Android receives builders instead of view instances, so each step builds its own
            // editor.
            if (Device.RuntimePlatform == "Android")
            {
                SetViewsForSwappableContent(new List<ILayoutBuilder>
                {
                    new LayoutBuilder1(),
                    new LayoutBuilder2(),
                    new LayoutBuilder3(),
                    new LayoutBuilder4(),
                    new LayoutBuilder5()
                });
            }
            else
            {
                initSingleEditorLayout(singleEditorLayout);
                initSingleEditorLayout(singleEditorLayoutOverview);
                // Only the overview editor allows long-press editing.
                singleEditorLayoutOverview.EditableField.LongPressEditEnabled = true;

                // Position matters: the fifth entry is the overview that DisplayLast shows. The
                // same editor instance fills the first three slots.
                SetViewsForSwappableContent(new List<Xamarin.Forms.View>{
                    singleEditorLayout,
                    singleEditorLayout, //these will be skipped but can't be null unfortunately
                    singleEditorLayout,
                    selectionLayout,
                    singleEditorLayoutOverview,
                });

            }

            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.VisionMissionValues.VisionClicked);
        }

        /// <summary>
        /// Phones stay at 4 lines; tablets may grow vertically up to 15. The text and edit state
        /// are bound to EditorText and CanEdit on the layout's binding context.
        /// </summary>
        private static void initSingleEditorLayout(SingleEditorLayout singleEditorLayout)
        {
            singleEditorLayout.EditableField.NumberOfLines = 4;
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                singleEditorLayout.EditableField.CanGrowVertically = true;
                singleEditorLayout.EditableField.MaxLines = 15;
            }
            else
                singleEditorLayout.EditableField.MaxLines = 4;

            singleEditorLayout.EditableField.SetBinding(Editor.TextProperty, "EditorText");
            singleEditorLayout.EditableField.SetBinding(JalralioEditor.CanEditProperty, "CanEdit");
        }

        public override async Task InitAsync()
        {
            //look for overview
            if (await ViewModel.IsComplete())
            {
                IsRedoEnabled = true;
                Device.BeginInvokeOnMainThread(() => { DisplayLast(); });
            }
            await base.InitAsync();
        }

        public async override Task ResetBackAndNextNavigation()
        {
            // Replaces the base navigation reset, so back and next do not reenter the edit steps
            // after the overview.
            await Reset(); // so it doesn't go into edit pages after overview
        }

        /// <summary>
        /// Builders 1 to 3 are identical and make a freshly configured editor for each step.
        /// </summary>
        class LayoutBuilder1 : ILayoutBuilder
        {
            public Xamarin.Forms.View build(BaseViewModel viewModel)
            {
                var singleEditorLayout = new SingleEditorLayout();
                initSingleEditorLayout(singleEditorLayout);
                return singleEditorLayout;
            }
        }

        class LayoutBuilder2 : ILayoutBuilder
        {
            public Xamarin.Forms.View build(BaseViewModel viewModel)
            {
                var singleEditorLayout = new SingleEditorLayout();
                initSingleEditorLayout(singleEditorLayout);
                return singleEditorLayout;
            }
        }

        class LayoutBuilder3 : ILayoutBuilder
        {
            public Xamarin.Forms.View build(BaseViewModel viewModel)
            {
                var singleEditorLayout = new SingleEditorLayout();
                initSingleEditorLayout(singleEditorLayout);
                return singleEditorLayout;
            }
        }

        /// <summary>
        /// The fourth step is the selection view, matching the fourth slot on other platforms.
        /// </summary>
        class LayoutBuilder4 : ILayoutBuilder
        {
            public Xamarin.Forms.View build(BaseViewModel viewModel)
            {
                return new VisionSelectionLayout();
            }
        }

        class LayoutBuilder5 : ILayoutBuilder
        {
            /// <summary>
            /// Mirrors the overview editor: long-press editing is enabled before the shared editor
            /// setup runs.
            /// </summary>
            public Xamarin.Forms.View build(BaseViewModel viewModel)
            {
                var singleEditorLayout = new SingleEditorLayout();
                singleEditorLayout.EditableField.LongPressEditEnabled = true;
                initSingleEditorLayout(singleEditorLayout);
                return singleEditorLayout;
            }
        }
    }
}
