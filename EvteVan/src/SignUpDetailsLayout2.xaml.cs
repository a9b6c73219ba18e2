/*
 * Code-behind for a scrollable sign-up step that binds three gender-option images to its binding
 * context and exposes the continue button and option layouts to other code.
 */
using Xamarin.Forms;

namespace EvteVan
{
  public partial class SignUpDetailsLayout2 : ScrollView
  {

    public SignUpDetailsLayout2()
    {
      // Must run first, since the named XAML elements used below are null until it loads them.
      InitializeComponent();
      // Paths resolve against whatever BindingContext is set later, which needs MaleCircle,
      // FemaleCircle and NonBinaryCircle properties or the images get no source.
      imgCircleMan.SetBinding(Image.SourceProperty, "MaleCircle", BindingMode.TwoWay);
      imgCircleWoman.SetBinding(Image.SourceProperty, "FemaleCircle", BindingMode.TwoWay);
      imgCircleGenderNonGender.SetBinding(Image.SourceProperty, "NonBinaryCircle", BindingMode.TwoWay);

    }
    public Button ContinueButton { get { return continueButton; } }
    public StackLayout StackLayoutMan { get { return stackLayoutMan; } }
    public StackLayout StackLayoutWoman { get { return stackLayoutWoman; } }
    public StackLayout StackLayoutGenderNonGender { get { return stackLayoutGenderNonGender; } }

  }
}
