// Stands in for the WaterGEMS SDK (Bentley's Haestad.Domain): the types through which a model is read and edited.
using System.Collections.Generic;
using Haestad.Support.Support;

namespace Haestad.Domain
{
    public enum ConnectionProperty { FileName, ConnectionType, ReadOnly }

    public enum ConnectionType { Access }

    public enum ElementType { HydraulicElement }

    public enum ModelingElementType { HydraulicElement }

    public interface IDomainDataSetManager
    {
        IDomainDataSet DomainDataSet(int domainDataSetID);
    }

    public interface IDomainDataSet
    {
        IDomainDataSetType DomainDataSetType();
        int DomainElementTypeID(int elementID);
        IDomainElementManager DomainElementManager(int domainElementTypeID);
    }

    public interface IDomainDataSetSearch
    {
        HmIDCollection GetElementIDsWithDuplicateLabels(ModelingElementType modelingElementType, int[] domainElementTypeIDs, bool option);
    }

    public interface IDomainDataSetType
    {
        DomainElementTypeCollection DomainElementTypes(bool option);
    }

    public interface IDomainElementType
    {
        int Id { get; }
        string Label { get; }
    }

    public class DomainElementTypeCollection : List<IDomainElementType>
    {
    }

    public interface IDomainElementManager
    {
        IField DomainElementField(string fieldName);
        IDomainElementType DomainElementType();
    }

    public interface IField
    {
        object GetValue(int id);
    }

    public interface IEditField : IField
    {
        void SetValue(int id, object value);
    }
}
