/*
 * Declares property attributes for settings fields, each keeping only its constructor argument: a
 * name, a minimum value or a method name; TrackballGroupAttribute carries no data.
 */
namespace UnityEngine.PostProcessing
{
    public sealed class GetSetAttribute : PropertyAttribute
    {
        public readonly string name;
		/// <summary>
		/// Writable after construction, unlike name, and starts false.
		/// </summary>
		public bool dirty = false;

        public GetSetAttribute(string name)
        {
            this.name = name;
        }
    }

    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }

    public sealed class TrackballAttribute : PropertyAttribute
    {
        public readonly string method;

        public TrackballAttribute(string method)
        {
            this.method = method;
        }
    }
    
    public sealed class TrackballGroupAttribute : PropertyAttribute {}
}
