// Stands in for the WaterGEMS SDK (Bentley's Haestad.Domain.ModelingObjects): the data source that opens a model.
// A model here is a UTF-8 text file, one element a line: element type, a tab, element ID (an integer), a tab, label.
// Its element types are the ones that the file names, numbered from 1 in order of first appearance; all are hydraulic elements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Haestad.Support.Support;

namespace Haestad.Domain.ModelingObjects
{
    public abstract class DataSourceBase
    {
        private readonly Dictionary<ConnectionProperty, object> m_connectionProperties = new Dictionary<ConnectionProperty, object>();
        private ModelFile m_modelFile;

        public void SetConnectionProperty(ConnectionProperty property, object value)
        {
            m_connectionProperties[property] = value;
        }

        public void Open()
        {
            m_modelFile = new ModelFile((string)m_connectionProperties[ConnectionProperty.FileName]);
        }

        public void Close()
        {
            m_modelFile = null;
        }

        public IDomainDataSetManager DomainDataSetManager
        {
            get { return m_modelFile; }
        }
    }

    public class GenericDataSource : DataSourceBase
    {
    }

    /// <summary>
    /// The one data set of a model file: its elements in file order, their types, and their Label field,
    /// which writes the file at once when it is set.
    /// </summary>
    internal class ModelFile : IDomainDataSetManager, IDomainDataSet, IDomainDataSetSearch, IDomainDataSetType, IEditField
    {
        private readonly string m_fileName;
        private readonly List<Element> m_elements = new List<Element>();
        private readonly DomainElementTypeCollection m_elementTypes = new DomainElementTypeCollection();

        public ModelFile(string fileName)
        {
            m_fileName = fileName;
            foreach (string line in File.ReadAllLines(fileName))
            {
                string[] columns = line.Split('\t');
                if (columns.Length != 3)
                    throw new FormatException("Not a model file: " + fileName);

                IDomainElementType elementType = m_elementTypes.Find(type => type.Label == columns[0]);
                if (elementType == null)
                {
                    elementType = new ElementTypeManager(m_elementTypes.Count + 1, columns[0], this);
                    m_elementTypes.Add(elementType);
                }
                m_elements.Add(new Element { ID = int.Parse(columns[1]), Type = elementType, Label = columns[2] });
            }
        }

        public IDomainDataSet DomainDataSet(int domainDataSetID)
        {
            return this;
        }

        public IDomainDataSetType DomainDataSetType()
        {
            return this;
        }

        public DomainElementTypeCollection DomainElementTypes(bool option)
        {
            return m_elementTypes;
        }

        public int DomainElementTypeID(int elementID)
        {
            return Find(elementID).Type.Id;
        }

        public IDomainElementManager DomainElementManager(int domainElementTypeID)
        {
            return (IDomainElementManager)m_elementTypes[domainElementTypeID - 1];
        }

        /// <summary>
        /// The IDs, in file order, of the elements of the given types whose label another of them shares exactly.
        /// </summary>
        public HmIDCollection GetElementIDsWithDuplicateLabels(ModelingElementType modelingElementType, int[] domainElementTypeIDs, bool option)
        {
            List<Element> elements = m_elements.FindAll(element => domainElementTypeIDs.Contains(element.Type.Id));
            ILookup<string, Element> elementsByLabel = elements.ToLookup(element => element.Label);

            HmIDCollection duplicateElementIDs = new HmIDCollection();
            duplicateElementIDs.AddRange(elements.Where(element => elementsByLabel[element.Label].Count() > 1).Select(element => element.ID));
            return duplicateElementIDs;
        }

        public object GetValue(int id)
        {
            return Find(id).Label;
        }

        public void SetValue(int id, object value)
        {
            Find(id).Label = (string)value;
            File.WriteAllLines(m_fileName, m_elements.Select(element => element.Type.Label + "\t" + element.ID + "\t" + element.Label));
        }

        private Element Find(int elementID)
        {
            return m_elements.Find(element => element.ID == elementID);
        }

        private class Element
        {
            public int ID;
            public IDomainElementType Type;
            public string Label;
        }
    }

    /// <summary>
    /// An element type of a model file; its elements have the one field Label.
    /// </summary>
    internal class ElementTypeManager : IDomainElementType, IDomainElementManager
    {
        private readonly int m_id;
        private readonly string m_label;
        private readonly IEditField m_labelField;

        public ElementTypeManager(int id, string label, IEditField labelField)
        {
            m_id = id;
            m_label = label;
            m_labelField = labelField;
        }

        public int Id
        {
            get { return m_id; }
        }

        public string Label
        {
            get { return m_label; }
        }

        public IField DomainElementField(string fieldName)
        {
            return m_labelField;
        }

        public IDomainElementType DomainElementType()
        {
            return this;
        }
    }
}
