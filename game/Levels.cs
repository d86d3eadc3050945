/// <summary>
/// Groups fixed string constants under one class so each value is spelled in one place; being
/// const, they are compiled into every caller that uses them.
/// </summary>
public class Levels{
    

    public const string SPLASH = "Video_Splash";
    public const string MENU = "00_Menu";
    public const string CARGARLVL= "LoadingLvl1";
    public const string PASILLO= "0_Pasillo_Oscuro";
    public const string LVL1= "01_Crows_Eye_Planta_3";
    public const string LVL2= "02_Crows_Eye_Planta_2";
    public const string LVL3= "03_Crows_Eye_Planta_1";
    public const string FLASHBACK = "10_Flashback";
    public const string CREDITOS = "Creditos";
}
