/*
 * Image service that decodes images with BitmapFactory and fits them inside a target width and
 * height, keeping the aspect ratio. Results are returned as PNG bytes. ResizeImage scales only
 * images that are not already smaller than the target in both dimensions. LoadLogo always scales
 * the packaged logo, so a logo smaller than the target is enlarged. Both methods pass through
 * ResizeBitmap, and the decoded bitmaps are disposed after use.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using AltaTix.Core.Interfaces.Services;
using Android.Graphics;

namespace AltaTix.Droid.Services
{
    public class AndroidImageService : IImageService
    {
        private const int LogoDrawableId = Resource.Drawable.logo;

        private readonly Context context;
        public AndroidImageService(Context context)
        {
            this.context = context;
        }

        public async Task<byte[]> ResizeImage(byte[] imageData, float width, float height)
        {
            var originalImage = await BitmapFactory.DecodeByteArrayAsync(imageData, 0, imageData.Length);
            // Both dimensions must be strictly smaller than the target for the original bytes to
            // be returned unchanged. If one side already fits and the other does not, the image
            // still goes through ResizeBitmap.
            if(originalImage.Width < width && originalImage.Height < height)
            {
                originalImage.Dispose();
                System.GC.Collect();
                return imageData;
            }

            var resized = ResizeBitmap(originalImage, width, height);
            originalImage.Dispose();
            System.GC.Collect();
            return resized;
        }

        public async Task<byte[]> LoadLogo(float width, float height)
        {
            byte[] logo;
            using (var bitmap = await BitmapFactory.DecodeResourceAsync(context.Resources, LogoDrawableId))
            {
                logo = ResizeBitmap(bitmap, width, height);
            }

            System.GC.Collect();
            return logo;
        }

        private static byte[] ResizeBitmap(Bitmap originalImage, float width, float height)
        {
            // The larger ratio decides the scale, so both sides fit. For example, 1000x500 into
            // 200x200 gives max(5, 2.5) = 5 and a 200x100 result. A ratio below 1 enlarges the
            // image.
            float max = Math.Max(originalImage.Width / width, originalImage.Height / height);
            
            using (var ms = new MemoryStream())
            {
                using (Bitmap scaledBmp = Bitmap.CreateScaledBitmap(originalImage,
                    (int)(originalImage.Width / max),
                    (int)(originalImage.Height / max),
                    false))
                {
                    // PNG is lossless, so the quality value 100 has no effect on the output here.
                    scaledBmp.Compress(Bitmap.CompressFormat.Png, 100, ms);
                }
                System.GC.Collect();
                return ms.ToArray();
            }
        }
    }
}
