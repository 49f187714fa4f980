// Host example: stands in for Android's part in starting the app, and no more. As Android does
// from the manifest, it finds the app's [Application] class and its MainLauncher activity, creates
// the application and runs OnCreate, then creates the activity and runs OnCreate and OnResume.
using System;
using StackFrame = System.Diagnostics.StackFrame;
using StackTrace = System.Diagnostics.StackTrace;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Runtime;

namespace Host
{
    public static class AppHost
    {
        private const BindingFlags Lifecycle = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;

        /// <summary>
        /// Runs the start steps in order; an exception from the app comes out as the app threw it.
        /// </summary>
        public static void Launch(Assembly app)
        {
            Type[] types = app.GetTypes();
            Type applicationType = types.Single(type => type.IsDefined(typeof(ApplicationAttribute), false));
            Type launcherType = types.Single(type => type.GetCustomAttribute<ActivityAttribute>(false)?.MainLauncher == true);

            ConstructorInfo constructor = applicationType.GetConstructor(Lifecycle, new[] { typeof(IntPtr), typeof(JniHandleOwnership) });
            Application application = (Application)constructor.Invoke(Lifecycle, null, new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
            application.OnCreate();

            Activity launcher = (Activity)launcherType.GetConstructor(Lifecycle, Type.EmptyTypes).Invoke(Lifecycle, null, null, null);
            launcherType.GetMethod("OnCreate", Lifecycle).Invoke(launcher, Lifecycle, null, new object[] { null }, null);
            launcherType.GetMethod("OnResume", Lifecycle).Invoke(launcher, Lifecycle, null, null, null);
        }

        public static int Main()
        {
            Assembly app = Assembly.Load("App.Calendar");
            try
            {
                Launch(app);
                Console.WriteLine("The app started.");
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("The app stopped: " + e.Message);
                // The app's own frames, from the one where it happened out to where the host
                // called in.
                foreach (StackFrame frame in new StackTrace(e, true).GetFrames().Where(frame => frame.GetMethod()?.Module.Assembly == app))
                {
                    MethodBase method = frame.GetMethod();
                    string place = frame.GetFileName() == null ? string.Empty : " in " + frame.GetFileName() + ":line " + frame.GetFileLineNumber();
                    Console.WriteLine("  at " + method.DeclaringType.FullName + "." + method.Name + place);
                }
                return 1;
            }
        }
    }
}
