using UnityEngine;

public class GameTextManager : MonoBehaviour {

	public static string textPlayersName;
	public static string textPlayerWin;
	public static string textRules;
	public static string textMusicOn;
	public static string textMusicOff;
	public static string textYouWin;
	public static string textYouLoss;
	public static string textClick;
	public static string textDoubleClick;
	public static string textMove;
	public static string  textEstablishingConnection;              //Устанавливаем соединение
	public static string  textSearchonOpponent;                    //Поиск соперника
	public static string  textNoConnection;       //   Нет соединения
	public static string  textDisconnect;                    //Отключен
	public static string  textRivalInternetError;                   //"У соперника плохое соединение с интернетом. Игра Прервана.
	public static string  textBadInternet;                         //"У вас плохое соединение с интернетом.
	public static string  textInternetError;                       //Проверьте ваше соединение с Интернетом.
	public static string  textWinDisconnect;                       //Выигрыш за отключением соперника
	public static string  textDisconnectTimeout;                     //Дисквалификация из за долгого ожидания хода от соперника
	public static string  textNotEnoughMoney;                      //Недостаточно денег чтобы продолжить   
    public static string  textTheOpponentRefusedRevenge;
    public static string  textWaitOpponent;

	public TextMesh[] meshes;

	public bool enable = true;
  
	void Awake(){

		// Awake runs before Start, so the language is loaded before any lookup.
		switch (Application.systemLanguage)
		{
		case SystemLanguage.English:
			TextManager.LoadLanguage("Sevens_English");
			break;
		case SystemLanguage.Russian:
			TextManager.LoadLanguage("Sevens_Russian");
			break;
		// Any other system language falls back to English.
		default:
			TextManager.LoadLanguage("Sevens_English");
			break;
		}

	}
	
	
	// Use this for initialization
	void Start () {
        if (!enable)
        {
            return;
        }

        foreach (System.Reflection.FieldInfo f in this.GetType().GetFields())
        {
            // GetFields() also returns the public static fields, so each field's own name is its
            // lookup key. Only null fields are filled, so a later instance never overwrites text
            // that is already set.
            if (f.FieldType == typeof(string) && f.GetValue(this) == null)
            {
                f.SetValue(this, TextManager.GetString(f.Name));
            }
        }

        foreach (TextMesh m in meshes)
        {
            // Each mesh holds a lookup key set in the editor and is replaced by its translation. A
            // second pass would look up the translated text as a key.
            m.text = TextManager.GetString(m.text);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    
}
