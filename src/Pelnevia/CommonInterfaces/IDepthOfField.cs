namespace Pelnevia.CommonInterfaces
{
	/// <summary>
	/// A depth-of-field effect under a camera; the camera pushes its focal distance into it.
	/// </summary>
	public interface IDepthOfField
	{
		void SetDOFFocalDistance(float distance);
	}
}
