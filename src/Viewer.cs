using FlatFour;
using FlatFour.Scene;
using System;

// Loads a scene from a file and draws it on the screen.

namespace SampleViewer
{
    public class Viewer
    {
        /// <summary>
        /// These are static because the static handlers share them.
        /// </summary>
        static float angle = 0;
        static Scene scene;
        static int frames = 0;

        // Entry point
        private static int Main(string[] args)
        {
            // We need at least one argument: the scene filename.
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: f4view scene_file.xml");
                return 1;
            }
                            
            // Create the display
            Graphics.CreateDisplay("Flat Four Sample Viewer", 640, 480); 
            
            // Load the scene
            System.Diagnostics.Trace.WriteLine("Loading file '" + args[0] + "'");
            try
            {
                scene = Scene.Load(args[0]);
            }
            catch (Exception e)
            {
                Console.WriteLine("Unable to open file: " + e.Message);
                // Returning here keeps the code below from using a null scene.
                return 1;
            }
            
            scene.Camera.FieldOfView = 60;
            scene.Camera.SetPosition(0.0f, 0.0f, 4.0f);        

            // Add a pose to the root entity so it can be rotated
            scene.RootEntity.Add(new Pose());
        
            // Set up event handlers
            EventLoop.Input += new InputHandler(OnInput);
            EventLoop.Tick += new TickHandler(OnTick);
            
            // Run                     
            int start = Environment.TickCount;
            EventLoop.Run();
            int finish = Environment.TickCount;
            // TickCount is in milliseconds. For example, 600 frames over 10000 ms gives 0.06 ×
            // 1000 = 60. A zero elapsed time yields infinity or NaN.
            System.Diagnostics.Trace.WriteLine("Frames/second: " +
                (float)frames / (finish - start) * 1000.0f);
            return 0;
        }

        // Called once per frame.
        private static void OnTick()
        {          
            // Uses the angle before stepping it, so the first frame is drawn at 0. The step is
            // fixed per frame, so spin speed follows the frame rate.
            scene.RootEntity.Pose.SetOrientation(angle, 0, 0);
            angle = angle - 0.1f;
            Graphics.BeginFrame();            
            scene.Draw();
            Graphics.EndFrame();
            frames++;
        }

        // Handler for input events
        private static void OnInput(InputEvent e)
        {
            // Every event is cast to Key, even non-keyboard ones.
            System.Diagnostics.Trace.WriteLine("key is: " +
                ((Key)e.ObjectIndex).ToString());
            // The device check matters because ObjectIndex from another device could equal the
            // Escape value.
            if ((e.DeviceType == InputDevice.Keyboard) && (e.ObjectIndex == (int)Key.Escape))
                EventLoop.Quit();
        }
    }
}
