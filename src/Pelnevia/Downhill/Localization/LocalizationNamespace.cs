// Screens import this namespace (HighscoreScreen, PauseScreen); the localization types they use
// (LocalizationManager, Localizer, ILocalizable) are global, so the namespace holds no type.
namespace Pelnevia.Downhill.Localization
{
}
