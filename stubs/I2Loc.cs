// Stand-in for I2 Localization (I2.Loc: LocalizationManager, Localize): own code, written from the documented behaviour.
// The project ships almost no language data, so a term's translation is the term itself (missing text is a placeholder),
// except for the few terms in Resources/I2Languages whose placeholder must keep a shape the code relies on.
using System.Collections.Generic;
using System.Globalization;
using StandIn;
using TMPro;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        /// <summary>The languages the sources hold; the host may add more.</summary>
        public static readonly List<string> Languages = new List<string> { "English" };
        static string current = "English";

        static LocalizationManager()
        {
            Engine.Resetting += () =>
            {
                current = "English";
                terms = null;
                Languages.Clear();
                Languages.Add("English");
            };
        }

        /// <summary>Setting a language the sources do not hold is ignored; a change re-localizes every active Localize.</summary>
        public static string CurrentLanguage
        {
            get => current;
            set
            {
                if (!Languages.Contains(value) || value == current) return;
                current = value;
                foreach (Localize l in Object.FindObjectsOfType<Localize>())
                    if (l.isActiveAndEnabled) l.OnLocalize();
            }
        }

        public static CultureInfo CurrentCulture
        {
            get
            {
                foreach (CultureInfo c in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
                    if (c.EnglishName == current) return c;
                return CultureInfo.InvariantCulture;
            }
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true) => new List<string>(Languages);

        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
            => Term != null && Terms().TryGetValue(Term, out string text) ? text : Term;

        static Dictionary<string, string> terms;

        /// <summary>The game's language data, Resources/I2Languages: one "term, tab, text" a line, "\n" for a line break.</summary>
        static Dictionary<string, string> Terms()
        {
            if (terms != null) return terms;
            terms = new Dictionary<string, string>();
            TextAsset data = Resources.Load<TextAsset>("I2Languages");
            if (data == null) return terms;
            foreach (string line in data.text.Split('\n'))
            {
                string[] pair = line.TrimEnd('\r').Split('\t');
                if (pair.Length == 2) terms[pair[0]] = pair[1].Replace("\\n", "\n");
            }
            return terms;
        }
    }

    /// <summary>Writes its term's translation into the text on its GameObject.</summary>
    public class Localize : MonoBehaviour
    {
        public string mTerm = string.Empty;
        public string Term { get => mTerm; set => SetTerm(value); }

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize();
        }

        public void OnLocalize()
        {
            if (string.IsNullOrEmpty(mTerm)) return;
            TMP_Text target = GetComponent<TMP_Text>();
            if (target != null) target.text = LocalizationManager.GetTermTranslation(mTerm);
        }

        void OnEnable() => OnLocalize();
    }
}
