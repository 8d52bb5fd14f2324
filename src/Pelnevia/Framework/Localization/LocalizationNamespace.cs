// HighscoreScreen imports this namespace; the localization types it uses
// (LocalizationManager, Localizer, ILocalizable) are global, so the namespace holds no type.
namespace Pelnevia.Framework.Localization
{
}
