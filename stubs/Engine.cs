// A stand-in for the graphics engine the viewer was written for, built on Windows Forms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace FlatFour
{
    public delegate void InputHandler(InputEvent e);
    public delegate void TickHandler();
    public enum InputDevice { Keyboard }
    public enum Key { Escape = (int)Keys.Escape }

    public class InputEvent
    {
        public InputDevice DeviceType;
        public int ObjectIndex;
    }

    public class Graphics
    {
        internal static Form display;
        internal static System.Drawing.Graphics canvas;

        public static void CreateDisplay(string title, int width, int height)
        {
            display = new Form();
            display.Text = title;
            display.ClientSize = new Size(width, height);
            display.KeyDown += new KeyEventHandler(OnKeyDown);
        }

        static void OnKeyDown(object sender, KeyEventArgs e)
        {
            InputEvent input = new InputEvent();
            input.DeviceType = InputDevice.Keyboard;
            input.ObjectIndex = (int)e.KeyCode;
            EventLoop.Input(input);
        }

        public static void BeginFrame()
        {
            canvas = display.CreateGraphics();
            canvas.Clear(Color.Black);
        }

        public static void EndFrame()
        {
            canvas.Dispose();
        }
    }

    public class EventLoop
    {
        public static InputHandler Input;
        public static TickHandler Tick;
        static bool running;

        // Ticks until Quit is called or the window is closed
        public static void Run()
        {
            Graphics.display.Show();
            running = true;
            while (true)
            {
                Application.DoEvents();
                if (!running || !Graphics.display.Visible)
                    return;
                Tick();
            }
        }

        public static void Quit()
        {
            running = false;
        }
    }
}

namespace FlatFour.Scene
{
    public class Pose
    {
        internal float yaw;

        // Radians; only yaw turns the drawing
        public void SetOrientation(float yaw, float pitch, float roll)
        {
            this.yaw = yaw;
        }
    }

    public class Entity
    {
        public Pose Pose;

        public void Add(Pose pose)
        {
            Pose = pose;
        }
    }

    public class Camera
    {
        // Vertical, in degrees
        public float FieldOfView;
        internal float x, y, z;

        public void SetPosition(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class Scene
    {
        public Camera Camera = new Camera();
        public Entity RootEntity = new Entity();
        List<float[]> points = new List<float[]>();

        // Keeps the file's <point>x y z</point> elements
        public static Scene Load(string filename)
        {
            XmlDocument document = new XmlDocument();
            document.Load(filename);
            Scene scene = new Scene();
            foreach (XmlElement point in document.GetElementsByTagName("point"))
            {
                string[] xyz = point.InnerText.Split(' ');
                scene.points.Add(new float[] { XmlConvert.ToSingle(xyz[0]),
                    XmlConvert.ToSingle(xyz[1]), XmlConvert.ToSingle(xyz[2]) });
            }
            return scene;
        }

        public void Draw()
        {
            Size size = Graphics.display.ClientSize;
            float cos = (float)Math.Cos(RootEntity.Pose.yaw);
            float sin = (float)Math.Sin(RootEntity.Pose.yaw);
            // The camera looks along -z
            float focal = size.Height / 2 / (float)Math.Tan(Camera.FieldOfView * Math.PI / 360);
            foreach (float[] p in points)
            {
                float x = p[0] * cos + p[2] * sin - Camera.x;
                float y = p[1] - Camera.y;
                float z = p[2] * cos - p[0] * sin - Camera.z;
                if (z < 0)
                    Graphics.canvas.FillRectangle(Brushes.White,
                        size.Width / 2 - focal * x / z - 2, size.Height / 2 + focal * y / z - 2, 4, 4);
            }
        }
    }
}
