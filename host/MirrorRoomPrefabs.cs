// The MirrorRoom scene's prefabs, built once per run as inactive templates with blank art: one round of the final choice
// and the popup that ends the credits.
using StandIn;
using I2.Loc;
using UnityEngine;
using static Host.Build;
using static Host.Prefabs;

namespace Host
{
    public static class MirrorRoomPrefabs
    {
        /// <summary>A round of the final choice: its question over the stepper.</summary>
        public static FinalChoice FinalChoice() => Once("FinalChoice", () =>
        {
            GameObject root = Root("FinalChoice");
            FinalChoice choice = root.AddComponent<FinalChoice>();
            choice.QuestionText = WorldText("QuestionText", root.transform, "", 0, 4.2f, -3, 0f);
            return choice;
        });

        /// <summary>The popup after the credits: the saved ending's name (a localised term) and the dismiss button.</summary>
        public static AlertPopup EndgameAlert() => Once("EndgameAlert", () =>
        {
            GameObject root = Root("EndgameAlert", true);
            ((RectTransform)root.transform).sizeDelta = new Vector2(700, 400);
            AlertPopup popup = root.AddComponent<AlertPopup>();
            Image("AlertBackground", root.transform, 0, 0, 700, 400);
            Text("AlertText", root.transform, "EndgameAlert", 0, 120);
            Text("SavedID", root.transform, "", 0, 30).gameObject.AddComponent<Localize>();
            popup.DismissButton = Button("DismissButton", root.transform, 0, -120, "OK");
            return popup;
        });
    }
}
