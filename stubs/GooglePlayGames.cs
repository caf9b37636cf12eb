// Stand-in for the Google Play Games plugin's namespaces, which MyBall.cs imports and uses nothing from.
namespace GooglePlayGames
{
	public class PlayGamesPlatform { }
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}
