/*
 * Caches DirectX textures by key for one device: embedded resource bitmaps under their resource
 * names, and PNG files from a folder under their path relative to the startup path.
 * PreloadTextures must run before any lookup, since it creates the dictionary that getTexture and
 * AddTextures use. getTexture with a device argument reloads the whole cache when the cached
 * texture belongs to a different device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SharpDX.Direct3D9;
using System.Drawing;
using Telvato.CommonControls.DxAreaSharp.FixedResources;
using System.Linq;
using System.Globalization;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    public class clsTexturesManager
    {
        private Dictionary<string, Texture> _textures;
        private Device _device;
        private string _basePath;
        private string _applicationStartupPath;
        private bool _texturesLoaded;
        /// <summary>
        /// When set, GC.Collect is forced after textures are released.
        /// </summary>
        public bool ManualGcCollect { get; set; }

        public void PreloadTextures(Device device, string applicationSatrtupPath, string basePath)
        {
            if (_texturesLoaded) return;

            _device = device;
            _basePath = basePath;
            _applicationStartupPath = applicationSatrtupPath;
            // Existing textures are released before the dictionary is replaced.
            DisposeTextures();

            if (ManualGcCollect) GC.Collect();

            _textures = new Dictionary<string, Texture>();

            PreloadFixedTextures();
            PreloadDynamicTextures();

        }

        public void DisposeTextures()
        {
            if (_textures != null)
            {
                foreach (KeyValuePair<string, Texture> kvp in _textures)
                {
                    if (kvp.Value != null)
                    {
                        kvp.Value.Dispose();
                    }
                }
                _textures.Clear();

                if (ManualGcCollect) GC.Collect();
            }

        }

        private void PreloadFixedTextures()
        {
            Texture current;

            foreach (System.Collections.DictionaryEntry entry in resTextures.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true))
            {
                var key = entry.Key.ToString();
                Bitmap bitMap = (Bitmap)entry.Value;
                current = dxArea.Bitmap2Texture(bitMap, _device);
                _textures.Add(key, current);
                bitMap.Dispose();
            }
        }

        private void PreloadDynamicTextures()
        {
            if (Directory.Exists(_basePath))
            {
                Texture current;
                string[] names = Directory.GetFiles(_basePath, "*.png");
                foreach (string name in names)
                {
                    var bitmap = (Bitmap)Image.FromFile(name);
                    current = dxArea.Bitmap2Texture(bitmap, _device);
                    bitmap.Dispose();
                    // Each key drops the first _applicationStartupPath.Length characters of the
                    // full file path, so a 10-character startup path and a 30-character file path
                    // give a 20-character key. A key that equals an existing resource name makes
                    // Add throw.
                    _textures.Add(name.Substring(_applicationStartupPath.Length), current);
                } //foreach file
            } //if dir exists
        }

        public Texture getTexture(string key, Device device)
        {
            if (_textures.ContainsKey(key))
            {
                // If the cached texture belongs to another device, the old textures are released
                // and the cache is reloaded on that device before the lookup is repeated.
                if (_textures[key].Device.NativePointer != device.NativePointer)
                {
                    _device = device;
                    DisposeTextures();
                    PreloadFixedTextures();
                    PreloadDynamicTextures();
                }
                return _textures[key];

            }

            return null;
        }

        /// <summary>
        /// Looks the key up without a device check and returns null for unknown keys. It needs
        /// PreloadTextures to have run first.
        /// </summary>
        public Texture getTexture(string key)
        {
            if (_textures.ContainsKey(key))
            {
                return _textures[key];
            }
            return null;
        }

        public void AddTextures(Dictionary<string, Bitmap> filesList)
        {
            foreach (KeyValuePair<string, Bitmap> item in filesList)
            {
                // Keys already cached are skipped, so the first texture for a key wins. The
                // bitmaps are not disposed here.
                if (_textures.Keys.Contains(item.Key) == false)
                {
                    var texture = dxArea.Bitmap2Texture(item.Value, _device);
                    _textures.Add(item.Key, texture);
                }
            }
        }
    }
}
