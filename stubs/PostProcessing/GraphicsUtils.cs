// Stand-in for the Post Processing Stack's GraphicsUtils (UnityEngine.PostProcessing): only Destroy.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        /// <summary>Destroys an engine object the effects made (a material); null is ignored.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                Object.Destroy(obj);
        }
    }
}
