// Stand-in for the Xamarin.Android runtime call that aapt's Resource.Designer.cs makes; outside
// Android there are no resource ids to update.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
