/// <summary>
/// 游戏内切换语言：本独立版在启动时选择语言，preLang 保持 NONE
/// </summary>
public enum SupportLanguage
{
    NONE
}

public class LocalLang
{
    public static SupportLanguage preLang = SupportLanguage.NONE;
}
