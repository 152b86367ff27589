/// <summary>
/// Lists three setting screen modes, from MainMenuOptions at 0 to InGame at 2.
/// </summary>
public enum SettingScreenMode {
    MainMenuOptions,
    MainMenuLoad,
    InGame
}
