// Plain stand-in for the few Mono.Android types that AdAPI uses. Android is the plug-in's host and
// can't be had on these machines; there is no UI thread here, so RunOnUiThread runs the action at
// once on the calling thread.
namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.App
{
    public class Activity : Android.Content.Context
    {
        public void RunOnUiThread(System.Action action)
        {
            action();
        }
    }
}
