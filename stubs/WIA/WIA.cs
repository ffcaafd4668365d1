// Stand-in for WIA's automation interop (Windows Image Acquisition), which can't be had here:
// only what ScannerWia calls, named as in WIA. Each subfolder of the folder named by WIA_STUB_DEVICES
// is a scanner named as the folder; its image files, in name order, are the sheets in its feeder.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace WIA
{
    public enum WiaDeviceType
    {
        ScannerDeviceType = 1
    }

    public class DeviceManager
    {
        public List<DeviceInfo> DeviceInfos = new List<DeviceInfo>();

        public DeviceManager()
        {
            foreach (string folder in Directory.GetDirectories(Environment.GetEnvironmentVariable("WIA_STUB_DEVICES")))
                DeviceInfos.Add(new DeviceInfo(folder));
        }
    }

    public class DeviceInfo
    {
        readonly string folder;
        /// <summary>
        /// Every device is a scanner in this stub, while WIA reports each device's own type.
        /// </summary>
        public WiaDeviceType Type = WiaDeviceType.ScannerDeviceType;
        public Dictionary<string, Property> Properties = new Dictionary<string, Property>();

        internal DeviceInfo(string folder)
        {
            this.folder = folder;
            Properties["Name"] = new Property(Path.GetFileName(folder));
        }

        // Each connection starts again at the first sheet.
        public Device Connect()
        {
            string[] sheets = Directory.GetFiles(folder);
            Array.Sort(sheets, StringComparer.Ordinal);
            return new Device { Items = { new Item(new Queue<string>(sheets)) } };
        }
    }

    public class Property
    {
        readonly object value;

        internal Property(object value)
        {
            this.value = value;
        }

        public object get_Value() => value;
    }

    public class Device
    {
        public Items Items = new Items();
    }

    // WIA counts items from 1.
    public class Items : List<Item>
    {
        public new Item this[int index] => base[index - 1];
    }

    public class Item
    {
        readonly Queue<string> sheets;

        internal Item(Queue<string> sheets)
        {
            this.sheets = sheets;
        }

        // Hands on the next sheet as a JPEG image; an empty feeder throws WIA_ERROR_PAPER_EMPTY.
        public object Transfer(string formatID)
        {
            if (sheets.Count == 0)
                throw new COMException("The document feeder is empty.", unchecked((int)0x80210003));
            // formatID is ignored: sheets always come out as JPEG.
            MemoryStream jpeg = new MemoryStream();
            using (Image sheet = Image.FromFile(sheets.Dequeue()))
                sheet.Save(jpeg, ImageFormat.Jpeg);
            return new ImageFile(jpeg.ToArray());
        }
    }

    public class ImageFile
    {
        readonly byte[] data;

        internal ImageFile(byte[] data)
        {
            this.data = data;
        }

        public void SaveFile(string filename)
        {
            File.WriteAllBytes(filename, data);
        }
    }
}
