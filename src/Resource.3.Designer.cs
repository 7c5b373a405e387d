namespace PunchPerfect
{
    
    
    /// <summary>
    ///   Class containing all compile-time generated metadata.
    /// </summary>
    public partial class Resource
    {
        public partial class Style
        {
            static Style()
            {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style()
            {
            }
        }
    }
}
#pragma warning restore 1591
