// Stand-in for the Standard Assets Bloom camera effect (UnityStandardAssets.ImageEffects): written for this project, not the asset's code.
// Nothing is rendered here; the game only switches the effect's enabled flag.
namespace UnityStandardAssets.ImageEffects
{
	public class Bloom : UnityEngine.MonoBehaviour {}
}
