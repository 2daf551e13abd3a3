// Stand-in for Boo.Lang's Hash, the Hashtable that scripts compiled from UnityScript build.
namespace Boo.Lang {
	public class Hash : System.Collections.Hashtable {
	}
}
