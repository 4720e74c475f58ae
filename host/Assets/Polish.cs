using System.Collections.Generic;

namespace Host
{
    /// <summary>
    /// The game's second language: the Polish words of the texts that the menus, the HUD and the dialogue show. A text
    /// not in the table keeps its English words in every language; the settings' language list offers Polish and English.
    /// </summary>
    public static partial class Assets
    {
        static readonly Dictionary<string, string> PolishWords = new Dictionary<string, string>
        {
            ["Press any key to skip"] = "Naciśnij dowolny klawisz, aby pominąć",
            ["Continue"] = "Kontynuuj",
            ["New game"] = "Nowa gra",
            ["Load game"] = "Wczytaj grę",
            ["Settings"] = "Ustawienia",
            ["Credits"] = "Twórcy",
            ["Quit"] = "Wyjdź",
            ["Save"] = "Zapisz",
            ["Load"] = "Wczytaj",
            ["Back"] = "Wróć",
            ["Controls"] = "Sterowanie",
            ["Yes"] = "Tak",
            ["No"] = "Nie",
            ["Save the changed settings?"] = "Zapisać zmienione ustawienia?",
            ["Resume"] = "Wznów",
            ["Options"] = "Opcje",
            ["Quit to menu"] = "Wyjdź do menu",
            ["Empty slot"] = "Pusty slot",
            ["Delete"] = "Usuń",
            ["Delete save"] = "Usuń zapis",
            ["Do you want to delete this save?"] = "Czy chcesz usunąć ten zapis?",
            ["Loading..."] = "Wczytywanie...",
            ["Press any key to continue"] = "Naciśnij dowolny klawisz, aby kontynuować",
            ["Select"] = "Zaznacz",
            ["Dig"] = "Kop",
            ["Build"] = "Buduj",
            ["Deconstruct"] = "Rozbierz",
            ["Cancel"] = "Anuluj",
            ["Next sinner in"] = "Następny grzesznik za",
            ["Population"] = "Populacja",
            ["Sinners"] = "Grzesznicy",
            ["Devils"] = "Diabły",
            ["Priorities"] = "Priorytety",
            ["Notifications"] = "Powiadomienia",
            ["The First Circle"] = "Pierwszy krąg",
            ["The first dig"] = "Pierwszy wykop",
            ["Dig out 20 dirt"] = "Wykop 20 ziemi",
            ["A proper meal"] = "Porządny posiłek",
            ["Build a kitchen"] = "Zbuduj kuchnię",
            ["Make them suffer"] = "Niech cierpią",
            ["Collect 200 suffering"] = "Zbierz 200 cierpienia",
            ["Not bad for a start. Now feed them: research Cooking and build a kitchen."] = "Nieźle jak na początek. Teraz ich nakarm: zbadaj gotowanie i zbuduj kuchnię.",
            ["Yes, Bob."] = "Tak, Bob.",
            ["Hungry sinners work badly: research Cooking and build a kitchen early."] = "Głodni grzesznicy źle pracują: zbadaj gotowanie i wcześnie zbuduj kuchnię.",
            ["Dig out the rock around the cave to make room for new buildings."] = "Wykop skałę wokół jaskini, by zrobić miejsce na nowe budynki.",
            ["Tortures bring suffering, the currency of Hell."] = "Tortury dają cierpienie, walutę piekła.",
            // The summoning circle's devils, the fuse box's card and the gate's end goals.
            ["Overseer"] = "Nadzorca",
            ["Scribe"] = "Skryba",
            ["Taskmaster"] = "Poganiacz",
            ["Scholar"] = "Uczony",
            ["The buildings around him work faster."] = "Budynki wokół niego pracują szybciej.",
            ["Research goes faster."] = "Badania idą szybciej.",
            ["Fuse box"] = "Skrzynka bezpieczników",
            ["Charged by the suffering made around it."] = "Ładuje ją cierpienie zadawane wokół niej.",
            ["A sinner beside it can switch it on."] = "Grzesznik stojący obok może ją włączyć.",
            ["Turn on"] = "Włącz",
            ["Every end goal is met."] = "Wszystkie cele końcowe są osiągnięte.",
            ["Build 10 cafes"] = "Zbuduj 10 kawiarni",
            ["Build 25 different decorations"] = "Zbuduj 25 różnych dekoracji",
            ["Build every kind of torture"] = "Zbuduj każdy rodzaj tortur",
            ["Upgrade the market 5 times"] = "Ulepsz targ 5 razy",
            ["Collect 100000 suffering"] = "Zbierz 100000 cierpienia",
            ["Collect 10000 metal"] = "Zbierz 10000 metalu",
            ["Collect 10000 coal"] = "Zbierz 10000 węgla",
            ["Collect 2000 green crystals"] = "Zbierz 2000 zielonych kryształów",
            ["Collect 2000 blue crystals"] = "Zbierz 2000 niebieskich kryształów",
        };

        /// <summary>The text in the language of that Dialogue System code: Polish from the table, else the English words.</summary>
        static string InLanguage(string code, string text)
            => code == "pl" && text != null && PolishWords.TryGetValue(text, out var polish) ? polish : text;
    }
}
