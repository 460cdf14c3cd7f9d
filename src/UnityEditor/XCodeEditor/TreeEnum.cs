/*
 * Numbers six path bases as consecutive int values 0 through 5.
 */
namespace UnityEditor.XCodeEditor
{
	public enum TreeEnum : int
	{
		ABSOLUTE = 0,
		GROUP = 1,
		BUILT_PRODUCTS_DIR = 2,
		DEVELOPER_DIR = 3,
		SDKROOT = 4,
		SOURCE_ROOT = 5,
	}
}
