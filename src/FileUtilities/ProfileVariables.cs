using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GenericUtilities;

namespace FileUtilities
{
    /// <summary>
    /// A named value: a ${name} variable of a profile (with the components and routes using it)
    /// or a port parameter.
    /// </summary>
    public class ProfileVariableEntry : GenericItem
    {
        #region Data Members
        private string _value;
        private List<ProfileVariableHandler> _owners = new List<ProfileVariableHandler>();
        #endregion

        #region Constructors
        internal ProfileVariableEntry(string name, string value)
            : base(Guid.NewGuid().ToString(), null, name)
        {
            _value = value;
        }

        /// <summary>
        /// A copy of source; copyOwners also copies its owners.
        /// </summary>
        public ProfileVariableEntry(ProfileVariableEntry source, bool copyOwners)
            : base(source.ItemID, source.RootID, source.ItemName)
        {
            ItemType = source.ItemType;
            Description = source.Description;
            _value = source.Value;
            if (copyOwners)
            {
                _owners.AddRange(source.Owners);
            }
        }
        #endregion

        #region Properties
        public string Value
        {
            get { return _value; }
        }
        public List<ProfileVariableHandler> Owners
        {
            get { return _owners; }
        }
        #endregion
    }

    /// <summary>
    /// A user of a variable: a ProfileRouteComponent or a ProfileRouteDetails.
    /// </summary>
    public class ProfileVariableHandler : GenericItem
    {
        #region Data Members
        private object _varHandler;
        private string _name;
        #endregion

        #region Constructors
        internal ProfileVariableHandler(object varHandler, string name)
            : base(Guid.NewGuid().ToString(), null, name)
        {
            _varHandler = varHandler;
            _name = name;
        }

        /// <summary>
        /// A copy of source; copyChildren also copies its children.
        /// </summary>
        public ProfileVariableHandler(ProfileVariableHandler source, bool copyChildren)
            : base(source.ItemID, source.RootID, source.ItemName)
        {
            ItemType = source.ItemType;
            Description = source.Description;
            _varHandler = source.VarHandler;
            _name = source.Name;
            if (copyChildren)
            {
                Children.AddRange(source.Children);
            }
        }
        #endregion

        #region Properties
        public object VarHandler
        {
            get { return _varHandler; }
        }
        public string Name
        {
            get { return _name; }
        }
        #endregion
    }

    /// <summary>
    /// The name=value pairs of an environment.properties file.
    /// </summary>
    public class SymbolTable
    {
        #region Data Members
        private Hashtable _symbols = new Hashtable();
        #endregion

        #region Properties
        public Hashtable Symbols
        {
            get { return _symbols; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads name=value lines, skipping blank lines and '#' comments. A missing file adds
        /// nothing.
        /// </summary>
        internal void Load(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(fileName))
            {
                string text = line.Trim();
                int idx = text.IndexOf('=');
                if (idx > 0 && !text.StartsWith("#"))
                {
                    _symbols[text.Substring(0, idx).Trim()] = text.Substring(idx + 1).Trim();
                }
            }
        }
        #endregion
    }
}
