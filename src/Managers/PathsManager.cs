/*
 * Lazily created single instance that builds the mod's config folder and XML file paths under the
 * shared mod config path.
 */
using System.IO;
using OutwardBasicChatCommands.Utility.Enums;

namespace OutwardBasicChatCommands.Managers;

public class PathsManager
{
    private static PathsManager _instance;

    public string configPath = "";
    public string xmlFilePath = "";

    private PathsManager()
    {
        // Example: with a shared ConfigPath of X, configPath becomes X/Basic_Chat_Commands and
        // xmlFilePath becomes X/Basic_Chat_Commands/PlayerConfigs.xml, using the platform
        // separator.
        configPath = Path.Combine(OutwardModsCommunicator.Managers.PathsManager.ConfigPath, "Basic_Chat_Commands");
        xmlFilePath = Path.Combine(configPath, "PlayerConfigs.xml");
    }

    /// <summary>
    /// Lazily creates the PathsManager's instance on first access.
    /// </summary>
    public static PathsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // The null check has no lock, so the instance is created on first read of
                // Instance.
                _instance = new PathsManager();
            }

            return _instance;
        }
    }
}
