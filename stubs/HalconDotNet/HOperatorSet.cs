// Stand-in for HALCON's object, image-basics, system and tuple operators (HalconDotNet.HOperatorSet).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        public static void GenEmptyObj(out HObject emptyObject) => emptyObject = new HObject(new Iconic[0]);

        public static void ConcatObj(HObject objects1, HObject objects2, out HObject objectsConcat)
            => objectsConcat = new HObject(objects1.Items.Concat(objects2.Items));

        // HALCON counts objects from 1; numObj -1 takes all from index on.
        public static void CopyObj(HObject objects, out HObject objectsSelected, HTuple index, HTuple numObj)
        {
            var list = objects.Items;
            int i = index.I, n = numObj.I;
            if (i < 1 || i > list.Count && !(list.Count == 0 && n == -1 && i == 1))
                throw new HalconException("copy_obj: wrong index " + i + " for " + list.Count + " objects");
            if (n == -1) n = list.Count - i + 1;
            if (i - 1 + n > list.Count) throw new HalconException("copy_obj: too many objects requested");
            objectsSelected = new HObject(list.Skip(i - 1).Take(n));
        }

        public static void SelectObj(HObject objects, out HObject objectSelected, HTuple index)
        {
            var list = objects.Items;
            var res = new List<Iconic>();
            foreach (object o in index.V)
            {
                long i = (long)HTuple.Num(o);
                if (i < 1 || i > list.Count) throw new HalconException("select_obj: wrong index " + i + " for " + list.Count + " objects");
                res.Add(list[(int)i - 1]);
            }
            objectSelected = new HObject(res);
        }

        public static void CountObj(HObject objects, out HTuple number) => number = objects.Items.Count;

        // Inserts objectsInsert before position index (1-based); index count+1 appends.
        public static void InsertObj(HObject objects, HObject objectsInsert, out HObject objectsExtended, HTuple index)
        {
            var list = new List<Iconic>(objects.Items);
            int i = index.I;
            if (i < 1 || i > list.Count + 1) throw new HalconException("insert_obj: wrong index " + i);
            list.InsertRange(i - 1, objectsInsert.Items);
            objectsExtended = new HObject(list);
        }

        /// <summary>
        /// Only these six pixel types are accepted here, so gen_image_const and convert_image_type
        /// throw for any other name; HALCON itself also knows further types such as 'direction',
        /// 'cyclic', 'int8' and 'complex'.
        /// </summary>
        private static readonly string[] PixelTypes = { "byte", "real", "int1", "int2", "uint2", "int4" };

        public static void GenImageConst(out HObject image, HTuple type, HTuple width, HTuple height)
        {
            string t = type.S;
            if (!PixelTypes.Contains(t)) throw new HalconException("gen_image_const: wrong pixel type '" + t + "'");
            int w = width.I, h = height.I;
            if (w < 1 || h < 1) throw new HalconException("gen_image_const: wrong image size");
            image = new HObject(Image.Create(w, h, t, 1));
        }

        public static void GetImageSize(HObject image, out HTuple width, out HTuple height)
        {
            var images = image.All<Image>("get_image_size").ToList();
            width = HTuple.Of(images.Select(i => i.Width));
            height = HTuple.Of(images.Select(i => i.Height));
        }

        // Reads a BMP, PNG or TIFF file: gray pictures as one channel, others as red, green, blue.
        public static void ReadImage(out HObject image, HTuple fileName)
        {
            string name = fileName.S;
            // The name must be the exact path of an existing file, or this stub throws; HALCON's
            // read_image also tries known file extensions and searches the directories set in its
            // 'image_dir' system parameter.
            if (!System.IO.File.Exists(name)) throw new HalconException("read_image: could not find image file '" + name + "'");
            using (var bmp = new Bitmap(name))
                image = new HObject(FromBitmap(bmp));
        }

        internal static Image FromBitmap(Bitmap bmp)
        {
            int w = bmp.Width, h = bmp.Height;
            bool gray = (bmp.PixelFormat & PixelFormat.Indexed) != 0
                && bmp.Palette.Entries.All(c => c.R == c.G && c.G == c.B);
            var img = Image.Create(w, h, "byte", gray ? 1 : 3);
            var data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            var row = new byte[w * 4];
            for (int y = 0; y < h; y++)
            {
                Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                for (int x = 0; x < w; x++)
                {
                    int k = y * w + x;
                    if (gray) img.Ch[0][k] = row[x * 4];
                    else { img.Ch[0][k] = row[x * 4 + 2]; img.Ch[1][k] = row[x * 4 + 1]; img.Ch[2][k] = row[x * 4]; }
                }
            }
            bmp.UnlockBits(data);
            return img;
        }

        public static void GetDomain(HObject image, out HObject domain)
            => domain = new HObject(image.All<Image>("get_domain").Select(i => (Iconic)i.Domain).ToList());

        public static void ReduceDomain(HObject image, HObject region, out HObject imageReduced)
        {
            var r = region.One<Region>("reduce_domain");
            imageReduced = new HObject(image.All<Image>("reduce_domain").Select(i => (Iconic)i.WithDomain(r.Clip(i.Width, i.Height))).ToList());
        }

        // Cuts each image down to its domain's enclosing rectangle.
        public static void CropDomain(HObject image, out HObject imagePart)
        {
            var res = new List<Iconic>();
            foreach (var i in image.All<Image>("crop_domain"))
            {
                if (i.Domain.Runs.Length == 0) throw new HalconException("crop_domain: empty domain");
                i.Domain.Bounds(out int r1, out int c1, out int r2, out int c2);
                res.Add(Crop(i, r1, c1, c2 - c1 + 1, r2 - r1 + 1));
            }
            imagePart = new HObject(res);
        }

        public static void CropPart(HObject image, out HObject imagePart, HTuple row, HTuple column, HTuple width, HTuple height)
        {
            int r = row.I, c = column.I, w = width.I, h = height.I;
            imagePart = new HObject(image.All<Image>("crop_part").Select(i =>
            {
                int ww = w <= 0 ? i.Width - c + w : w, hh = h <= 0 ? i.Height - r + h : h;
                if (r < 0 || c < 0 || ww < 1 || hh < 1 || r + hh > i.Height || c + ww > i.Width)
                    throw new HalconException("crop_part: rectangle outside the image");
                return (Iconic)Crop(i, r, c, ww, hh);
            }).ToList());
        }

        internal static Image Crop(Image i, int r, int c, int w, int h)
        {
            var res = Image.Create(w, h, i.Type, i.Ch.Length);
            for (int k = 0; k < i.Ch.Length; k++)
                for (int y = 0; y < h; y++)
                    Array.Copy(i.Ch[k], (r + y) * i.Width + c, res.Ch[k], y * w, w);
            return res;
        }

        public static void ConvertImageType(HObject image, out HObject imageConverted, HTuple newType)
        {
            string t = newType.S;
            if (!PixelTypes.Contains(t)) throw new HalconException("convert_image_type: wrong pixel type '" + t + "'");
            imageConverted = new HObject(image.All<Image>("convert_image_type").Select(i =>
                (Iconic)new Image(i.Width, i.Height, t, i.Ch.Select(ch => ch.Select(v => Image.ToType(t, v)).ToArray()).ToArray(), i.Domain)).ToList());
        }

        // The replacement keeps no system state: it reports no low-level errors, and its regions
        // carry no image size to clip to, so the two parameters the plug-in sets change nothing.
        private static readonly string[] SystemParameters = { "clip_region", "do_low_error" };

        public static void SetSystem(HTuple systemParameter, HTuple value)
        {
            string p = systemParameter.S;
            // Any other parameter name throws, and the value argument is never read or checked,
            // whereas HALCON's set_system accepts many more parameters and changes its behaviour
            // according to the value.
            if (!SystemParameters.Contains(p)) throw new HalconException("set_system: unknown parameter '" + p + "'");
        }

        public static void TupleAbs(HTuple t, out HTuple abs) => abs = t.TupleAbs();
        public static void TupleDiv(HTuple q1, HTuple q2, out HTuple quot) => quot = q1.TupleDiv(q2);
        public static void TupleInverse(HTuple tuple, out HTuple inverted) => inverted = tuple.TupleInverse();
        public static void TupleLength(HTuple tuple, out HTuple length) => length = tuple.TupleLength();
        public static void TupleMin2(HTuple t1, HTuple t2, out HTuple min) => min = t1.TupleMin2(t2);
        public static void TupleSortIndex(HTuple tuple, out HTuple indices) => indices = tuple.TupleSortIndex();
        public static void TupleSub(HTuple d1, HTuple d2, out HTuple diff) => diff = d1.TupleSub(d2);
    }
}
