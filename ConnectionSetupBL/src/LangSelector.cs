/*
 * Picks one UI culture per process and serves resource objects from it. A locked singleton asks
 * Windows for the user's preferred UI languages, then the system's, and takes the first one whose
 * culture has a resource set in the given ResourceManager, falling back to the invariant culture.
 * The choice is made on the first GetResourceObject call that passes a manager, and later calls
 * reuse the cached culture and set. The finalizer closes that set.
 */
using System;
using System.Resources;
using System.Globalization;
using System.Runtime.InteropServices;

using Jalvonex.Utilities;

namespace ConnectionSetupBL
{
    public class LangSelector
    {
        #region

        private static LangSelector _instance = null;
        private static readonly object singletonLock = new object();

        #endregion

        #region

        /// <summary>
        /// Makes the returned lists hold culture names, which is the form the CultureInfo
        /// constructor in GetResourceSetFromLanguages accepts.
        /// </summary>
        private const uint MUI_LANGUAGE_NAME = 0x8;   // Use ISO language (culture) name convention

        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode)]
        static extern bool GetUserPreferredUILanguages(uint dwFlags, ref uint pulNumLanguages, string pwszLanguagesBuffer, ref uint pcchLanguagesBuffer);

        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode)]
        static extern bool GetSystemPreferredUILanguages(uint dwFlags, ref uint pulNumLanguages, string pwszLanguagesBuffer, ref uint pcchLanguagesBuffer);

        #endregion

        #region

        /// <summary>
        /// Every call takes the lock, so two threads racing on the first call still create only one
        /// instance.
        /// </summary>
        public static LangSelector GetInstance()
        {
            lock (singletonLock)
            {
                if (_instance == null)
                {
                    _instance = new LangSelector();
                }
            }

            return _instance;
        }

        protected LangSelector() { }

        #endregion

        #region

        ResourceSet _selectedResourceSet;
        ResourceManager _resourceManager;
        CultureInfo _selectedCulture;

        public CultureInfo SelectedCulture
        {
            get
            {
                return _selectedCulture;
            }
        }

        #endregion

        #region

        /// <summary>
        /// Uses the two-call pattern: the first call, with a null buffer and zero length, only
        /// reports the needed length in characters, and a string of that many NULs is then passed
        /// as the buffer for the second call. The result is a NUL-separated list ending in a double
        /// NUL, such as en-US, NUL, fr-FR, NUL, NUL. If either call fails the result is an empty
        /// string.
        /// </summary>
        private string GetUserPreferredUILanguageList()
        {
            uint ulLang = 0;
            uint cchBufferLength = 0;
            string m_langList = null;

            if (GetUserPreferredUILanguages(MUI_LANGUAGE_NAME, ref ulLang, m_langList, ref cchBufferLength))
            {
                char[] buffer = new char[cchBufferLength];
                m_langList = new string(buffer);
                if (!GetUserPreferredUILanguages(MUI_LANGUAGE_NAME, ref ulLang, m_langList, ref cchBufferLength))
                    m_langList = string.Empty;
            }
            else
                m_langList = string.Empty;

            return m_langList;
        }

        /// <summary>
        /// Same two-call pattern as the user list, reading the system's preferred UI languages
        /// instead; a failure also yields an empty string.
        /// </summary>
        private string GetSystemPreferredUILanguageList()
        {
            uint ulLang = 0;
            uint cchBufferLength = 0;
            string m_langList = null;

            if (GetSystemPreferredUILanguages(MUI_LANGUAGE_NAME, ref ulLang, m_langList, ref cchBufferLength))
            {
                char[] buffer = new char[cchBufferLength];
                m_langList = new string(buffer);
                if (!GetSystemPreferredUILanguages(MUI_LANGUAGE_NAME, ref ulLang, m_langList, ref cchBufferLength))
                    m_langList = string.Empty;
            }
            else
                m_langList = string.Empty;

            return m_langList;
        }

        /// <summary>
        /// Tries the names in list order and stops at the first culture that has a resource set,
        /// storing that culture and set in the fields. Returns null when either argument is null or
        /// no name matches. An unrecognised name makes the CultureInfo constructor throw, which
        /// ends the search.
        /// </summary>
        private ResourceSet GetResourceSetFromLanguages(string[] langs, ResourceManager rm)
        {
            if ((rm == null) || (langs == null))
                return null;

            ResourceSet rs = null;

            for (int i = 0; i < langs.Length; i++)
            {
                // Skips the empty pieces left by splitting on NUL, such as the two trailing ones
                // after fr-FR.
                if (langs[i].Length == 0)
                    continue;

                CultureInfo cn = new CultureInfo(langs[i]);
                // tryParents is false, so fr-FR does not fall back to fr or to the invariant set,
                // and later names in the list still get a chance to match exactly.
                rs = rm.GetResourceSet(cn, true, false);
                if (rs != null)
                {
                    _selectedCulture = cn;
                    _selectedResourceSet = rs;
                    break;
                }
            }

            return rs;
        }

        /// <summary>
        /// The first call must pass a manager, and that call triggers SelectLanguage. Later calls
        /// may pass null to mean the cached manager; a manager with a different BaseName throws.
        /// </summary>
        public object GetResourceObject(ResourceManager rm, string key)
        {
            if (key == null)
                throw new System.ArgumentException("The resource key can not be null!");

            if (rm == null)
            {                
                if (_resourceManager == null)                
                    throw new System.ArgumentException("There is no ResourceManager set yet!");
            }
            else if (_resourceManager == null)
            {
                SelectLanguage(rm);
            }
            else if (!rm.BaseName.Equals(_resourceManager.BaseName))
                throw new System.ArgumentException("Only one ResourceManager is supported!");

            if (_selectedResourceSet == null)
                throw new System.Exception("There must be a resource set at this point.");

            return _selectedResourceSet.GetObject(key);

        }

        /// <summary>
        /// Falls back in three steps: user languages, then system languages, then the invariant
        /// culture, and throws only if the invariant set is missing too. _resourceManager is
        /// assigned last, so after a throw the next call with a manager retries the whole
        /// selection.
        /// </summary>
        private void SelectLanguage(ResourceManager rm)
        {
            ResourceSet rs = null;
            CultureInfo c = null;

            var m_userPreferLangList = GetUserPreferredUILanguageList();
            var arrayUserPreferedLanguages = m_userPreferLangList.Split(new[] { '\0' });

            rs = GetResourceSetFromLanguages(arrayUserPreferedLanguages, rm);

            if (rs == null)
            {
                var systemPreferLangList = GetSystemPreferredUILanguageList();
                var arraySystemPreferedLanguages = systemPreferLangList.Split(new[] { '\0' });

                rs = GetResourceSetFromLanguages(arraySystemPreferedLanguages, rm);
            }

            if (rs == null)
            {
                c = CultureInfo.InvariantCulture;
                rs = rm.GetResourceSet(c, true, false);

                if (rs == null)
                {
                    throw new System.Exception("Cann't get any resource!");
                }
                _selectedCulture = c;
                _selectedResourceSet = rs;
            }

            _resourceManager = rm;

        }

        #endregion

        /// <summary>
        /// The set cached during selection is released here, when the singleton is finalised.
        /// </summary>
        ~LangSelector()
        {
            if (_selectedResourceSet != null)
                _selectedResourceSet.Close();
        }
        
    }

}
