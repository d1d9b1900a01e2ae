using System;
using SimpleJSON;

namespace PlayFab.EditorExtensions
{
    /// <summary>
    /// A class containing information about a given asset managed by the Remote Asset Manager.
    /// </summary>
    [Beebyte.Obfuscator.Skip]
    [Serializable]
    public sealed class Asset
    {
        readonly JSONNode _JSON;
        readonly string _assetSku;
        string _assetVersion;
        readonly bool _isMandatory;
        readonly string _bundleIdentifier;
        readonly uint? _crc32;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayFab.EditorExtensions.Asset"/> class.
        /// </summary>
        /// <param name="assetSku">Asset SKU.</param>
        /// <param name="assetVersion">Asset version.</param>
        /// <param name="isMandatory">Is mandatory.</param>
        /// <param name="bundleIdentifier">Bundle identifier.</param>
        /// <param name="crc32">CRC32 checksum.</param>
        public Asset(string assetSku, string assetVersion, bool isMandatory, string bundleIdentifier, uint? crc32)
        {
            _assetSku = assetSku;
            _assetVersion = assetVersion;
            _isMandatory = isMandatory;
            _bundleIdentifier = bundleIdentifier;
            _crc32 = crc32;
            // Builds the JSON at construction, so a later SetAssetVersion does not change the JSON
            // property.
            _JSON = ToJSON();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayFab.EditorExtensions.Asset"/> class.
        /// </summary>
        /// <param name="assetNode">Asset node.</param>
        public Asset(JSONNode assetNode)
        {
            _JSON = assetNode;
            _assetSku = (string)assetNode["sku"];
            _assetVersion = (string)assetNode["current_version"];
            // is_mandatory must read as true or false text, or Convert.ToBoolean throws.
            _isMandatory = Convert.ToBoolean((string)assetNode["is_mandatory"]);
            _bundleIdentifier = (string)assetNode["bundle_identifier"];

            // A missing or empty crc32 leaves the checksum null.
            if (!string.IsNullOrEmpty((string)assetNode["crc32"]))
                _crc32 = Convert.ToUInt32((string)assetNode["crc32"]);
        }

        /// <summary>
        /// Gets the JSON.
        /// </summary>
        /// <value>The JSON.</value>
        public JSONNode JSON
        {
            get { return _JSON; }
        }

        /// <summary>
        /// Gets the asset SKU.
        /// </summary>
        /// <value>The asset SKU.</value>
        public string AssetSku
        {
            get { return _assetSku; }
        }

        /// <summary>
        /// Gets the asset version.
        /// </summary>
        /// <value>The asset version.</value>
        public string AssetVersion
        {
            get { return _assetVersion; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is mandatory.
        /// </summary>
        /// <value><c>true</c> if this instance is mandatory; otherwise, <c>false</c>.</value>
        public bool IsMandatory
        {
            get { return _isMandatory; }
        }

        /// <summary>
        /// Gets the bundle identifier.
        /// </summary>
        /// <value>The bundle identifier.</value>
        public string BundleIdentifier
        {
            get { return _bundleIdentifier; }
        }

        /// <summary>
        /// Gets the CRC32 checksum.
        /// </summary>
        /// <value>The CRC32 checksum.</value>
        public uint? CRC32
        {
            get { return _crc32; }
        }

        /// <summary>
        /// Convert this instance to JSON.
        /// </summary>
        public JSONNode ToJSON()
        {
            JSONNode node = new JSONClass();

            node.Add("sku", new JSONData(_assetSku));
            node.Add("current_version", new JSONData(_assetVersion));
            // is_mandatory is written through JSONData's bool constructor and read back in the
            // JSONNode constructor as a string.
            node.Add("is_mandatory", new JSONData(_isMandatory));
            node.Add("bundle_identifier", new JSONData(_bundleIdentifier));

            if (_crc32.HasValue)
                node.Add("crc32", new JSONData(_crc32.Value.ToString()));

            return node;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="PlayFab.EditorExtensions.Asset"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="PlayFab.EditorExtensions.Asset"/>.</returns>
        public override string ToString()
        {
            return string.Format("JSON: {0} Asset SKU: {1} Asset Version: {2} Is Mandatory: {3} Bundle Identifier: {4} CRC 32: {5}", _JSON, _assetSku, _assetVersion, _isMandatory, _bundleIdentifier, _crc32);
        }

        /// <summary>
        /// Determines whether the specified <see cref="PlayFab.EditorExtensions.Asset"/> is equal to the current <see cref="PlayFab.EditorExtensions.Asset"/>.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="PlayFab.EditorExtensions.Asset"/>.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to the current <see cref="PlayFab.EditorExtensions.Asset"/>;
        /// otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            var asset = (Asset)obj;
            // Mandatory is not compared, so two assets differing only in that flag are equal.
            return _assetSku == asset._assetSku
                   && _assetVersion == asset._assetVersion
                   && _bundleIdentifier == asset._bundleIdentifier
                   && _crc32 == asset._crc32;
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="PlayFab.EditorExtensions.Asset"/> object.
        /// </summary>
        /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
        public override int GetHashCode()
        {
            // Hashing by SKU alone is consistent with Equals, as equal assets always share the
            // SKU.
            return _assetSku.GetHashCode();
        }

        /// <summary>
        /// Sets the asset version.
        /// </summary>
        /// <param name="version">Version.</param>
        public void SetAssetVersion(int version)
        {
            _assetVersion = version + ".0.0.0";
        }
    }
}
