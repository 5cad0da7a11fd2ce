using System;
using System.Collections.Generic;
using System.Drawing;

namespace TorvoTor.Controls.Utilities
{
    /// <summary>
    /// One image kept at several DPI scales: each scale is made once, on first request, from a
    /// factory that gets the pixel size (the base size scaled from 96 dpi), and cached until
    /// <see cref="Reset"/>.
    /// </summary>
    public class DpiImageSet
    {
        private readonly int _baseSize;
        private readonly Func<int, Image> _factory;
        private readonly Dictionary<int, Image> _cache = new Dictionary<int, Image>();

        public DpiImageSet(int baseSize, Func<int, Image> factory)
        {
            _baseSize = baseSize;
            _factory = factory;
        }

        /// <summary>The image for the given DPI (96 = 100%).</summary>
        public Image GetImage(int dpi)
        {
            int size = Utils.GetDPISize(_baseSize, dpi);
            lock (_cache)
            {
                if (!_cache.TryGetValue(size, out var image))
                {
                    image = _factory(size);
                    _cache[size] = image;
                }
                return image;
            }
        }

        /// <summary>Drops the cached images, so the next request makes them again.</summary>
        public void Reset()
        {
            lock (_cache)
            {
                foreach (var image in _cache.Values)
                    image?.Dispose();
                _cache.Clear();
            }
        }
    }
}
