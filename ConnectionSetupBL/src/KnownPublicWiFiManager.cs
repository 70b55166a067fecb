/*
 * Holds public arrays of network profiles (all, open, password-protected) and one current profile
 * for callers to set and read; construction, Dispose and LoadList do no work.
 */
using ConnectionProfile;

namespace ConnectionSetupBL
{
    public class KnownPublicWiFiManager
    {
       public NetworkProfile[] PublicWiFi;
       public NetworkProfile[] PublicWiFiWithNoPassword;
       public NetworkProfile[] PublicWiFiWithPassword;
       public NetworkProfile m_Profile;

       #region

	    public KnownPublicWiFiManager()
	    {
	    }

	    ~KnownPublicWiFiManager()
	    {
	    }

	    public virtual void Dispose()
	    {
	    }

        #endregion

        #region

        private bool LoadList()
        {
        
            return true;
        }

        #endregion


    }
}
