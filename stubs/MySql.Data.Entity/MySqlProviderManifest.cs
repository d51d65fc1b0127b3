// Stand-in for MySQL's EF6 provider (namespace MySql.Data.Entity), which no registry serves: the
// project's own code, written from what the data layer calls, over the MySql.Data driver.
using System;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Xml;

namespace MySql.Data.Entity
{
    /// <summary>
    /// Maps the model's types to MySQL column types: long to bigint, int and enums to int, bool to
    /// tinyint(1), string to longtext or varchar(n) where a maximum length is set, DateTime to
    /// datetime and byte[] to longblob.
    /// </summary>
    internal sealed class MySqlProviderManifest : DbXmlEnabledProviderManifest
    {
        private const string ManifestXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ProviderManifest Namespace=""MySql"" xmlns=""http://schemas.microsoft.com/ado/2006/04/edm/providermanifest"">
  <Types>
    <Type Name=""bigint"" PrimitiveTypeKind=""Int64"" />
    <Type Name=""int"" PrimitiveTypeKind=""Int32"" />
    <Type Name=""bool"" PrimitiveTypeKind=""Boolean"" />
    <Type Name=""datetime"" PrimitiveTypeKind=""DateTime"">
      <FacetDescriptions>
        <Precision DefaultValue=""0"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""varchar"" PrimitiveTypeKind=""String"">
      <FacetDescriptions>
        <MaxLength Minimum=""1"" Maximum=""16383"" DefaultValue=""255"" Constant=""false"" />
        <Unicode DefaultValue=""true"" Constant=""true"" />
        <FixedLength DefaultValue=""false"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""longtext"" PrimitiveTypeKind=""String"">
      <FacetDescriptions>
        <MaxLength Minimum=""2147483647"" Maximum=""2147483647"" DefaultValue=""2147483647"" Constant=""true"" />
        <Unicode DefaultValue=""true"" Constant=""true"" />
        <FixedLength DefaultValue=""false"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""longblob"" PrimitiveTypeKind=""Binary"">
      <FacetDescriptions>
        <MaxLength Minimum=""2147483647"" Maximum=""2147483647"" DefaultValue=""2147483647"" Constant=""true"" />
        <FixedLength DefaultValue=""false"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
  </Types>
</ProviderManifest>";

        public MySqlProviderManifest() : base(XmlReader.Create(new StringReader(ManifestXml)))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var edmType = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            switch (storeType.EdmType.Name)
            {
                case "varchar":
                    return TypeUsage.CreateStringTypeUsage(edmType, true, false, (int)storeType.Facets[MaxLengthFacetName].Value);
                case "longtext":
                    return TypeUsage.CreateStringTypeUsage(edmType, true, false);
                case "longblob":
                    return TypeUsage.CreateBinaryTypeUsage(edmType, false);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edmType);
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            switch (((PrimitiveType)edmType.EdmType).PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Int64:
                    return StoreType("bigint");
                case PrimitiveTypeKind.Int32:
                    return StoreType("int");
                case PrimitiveTypeKind.Boolean:
                    return StoreType("bool");
                case PrimitiveTypeKind.DateTime:
                    return StoreType("datetime");
                case PrimitiveTypeKind.Binary:
                    return TypeUsage.CreateBinaryTypeUsage(StoreTypeNameToStorePrimitiveType["longblob"], false);
                case PrimitiveTypeKind.String:
                    if (edmType.Facets.TryGetValue(MaxLengthFacetName, false, out Facet maxLength) &&
                        !maxLength.IsUnbounded && maxLength.Value != null)
                    {
                        return TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["varchar"], true, false,
                                                               (int)maxLength.Value);
                    }
                    return TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["longtext"], true, false);
                default:
                    // This stub throws for any other kind, such as Double, Decimal or Guid,
                    // whereas the MySQL provider maps those to MySQL column types.
                    throw new NotSupportedException("No MySQL column type for " + edmType.EdmType.Name);
            }
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            // This stub throws for every information type, whereas the MySQL provider returns its
            // store schema definition and mapping for EF's schema queries.
            throw new NotSupportedException(informationType);
        }

        private TypeUsage StoreType(string name)
        {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType[name]);
        }
    }
}
