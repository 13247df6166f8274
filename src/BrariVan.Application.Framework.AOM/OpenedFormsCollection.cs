using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrariVan.Utility.Common;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// This collection is used to hold the information about every form opened throufh the BrariVan Client Application.
    /// It is a collection of KeyValue pairs, where the Value is the Form object while the key is an identifier for the
    /// Form. The identifier need not be unique across BrariVan, but need to be unique within the BrariVan client.
    /// For example, a Sales Order might be assigned the id SalesOrderForm, while a Product is assigned the id ProductForm.
    /// But a SalesOrder and a Job may both use the same id ("MyForm"), because there is no chance that they will both 
    /// be opened by the user at the same time. Of course, SalesOrder for sales order number 3 cannot use the same key as
    /// the sales order for sales order number 4, as the user may open both of them at the same time. SalesOrder to 3 could be assigned
    /// key of "SO3" while so for 4 could use any of "SO4" or "SalesOrder4".
    /// </summary>
    public class OpenedFormsCollection : Dictionary<string, Form>
    {

        public event EventHandler<OpenedFormEventArgs> OpenedFormAdded;
        public event EventHandler<OpenedFormEventArgs> OpenedFormRemoved;

        /// <summary>
        /// No arg constructor.
        /// </summary>
        public OpenedFormsCollection() : base()
        {
        }

        /// <summary>
        /// Hides the dictionary indexer. The setter calls Add, so assigning to an existing key
        /// throws instead of replacing, and raises OpenedFormAdded. Reading a missing key throws
        /// KeyNotFoundException.
        /// </summary>
        public new Form this[string key]
        {
            get
            {
                return base[key];
            }
            set
            {
                Add(key, value);
            }

        }

        /// <summary>
        /// Adds a new form to the collection. If a Form with the same form Key is already in the collection,
        /// the method will throw an exception.
        /// </summary>
        /// <param name="formKey">a string identifier for the form. Can be unpredictable to the client.</param>
        public void Add(string formKey, Form form)
        {
            // A duplicate or null key throws here, before OpenedFormAdded is raised.
            base.Add(formKey, form);

            if (OpenedFormAdded != null)
            {
                OpenedFormAdded(this, new OpenedFormEventArgs(formKey));
            }
        }

        /// <summary>
        /// Removes a form and its reference from the collection. To remove a form, use its form key. 
        /// Don't forget to dispose the form (call .Dispose()) in the client code, as this method just removes the reference to the form.
        /// </summary>
        /// <param name="formKey">a string identifier for the form. Can be unpredictable to the client.</param>
        public new bool Remove(string formKey)
        {
            bool removed = base.Remove(formKey);

            // The event fires only when the key was actually present.
            if (removed && OpenedFormRemoved != null)
            {
                OpenedFormRemoved(this, new OpenedFormEventArgs(formKey));
            }

            return removed;
        }

        /// <summary>
        /// Disposes all the items in the collection and clears the list.
        /// </summary>
        public void Dispose()
        {
            // Forms are disposed and then cleared without raising OpenedFormRemoved. The
            // collection must not change while this loop runs.
            foreach (Form form in Values)
            {
                form.Dispose();
            }
            Clear();
        }
    }
}
