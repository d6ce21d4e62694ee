// Stand-in for the VoxelBusters Native Plugins types that the two demo files in src/VoxelBusters build on: written for this project, not the plug-in's code.
namespace VoxelBusters.NativePlugins
{
	public class AddressBookContact {}
}

namespace VoxelBusters.NativePlugins.Demo
{
	public class NPDisabledFeatureDemo : UnityEngine.MonoBehaviour {}
}

namespace VoxelBusters.Utility
{
	public class GUIScrollView {}
}
