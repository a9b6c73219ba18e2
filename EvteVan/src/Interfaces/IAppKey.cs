/*
 * A contract that returns two key strings, one for Mixpanel and one for Google OAuth.
 */
namespace EvteVan.Interfaces
{
	public interface IAppKey
	{
		string GetMixpanelKey();
		string GetGoogleOAuthKey();
	}
}
