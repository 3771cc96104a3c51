/*
 * Describes, to data-binding report designs, the shape of invoice data held in untyped ArrayLists.
 * Each collection implements ITypedList, so the binder reads the properties of a fixed element
 * type instead of inspecting items, which also works when a list is empty. InvoiceCollection is
 * the root list of Hoadon objects and resolves nested member paths to Sanpham,
 * objGoodsRelateInvoice or DLien by the type of the last property in the path.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace IXVILIA.REPORT.Library
{
    public class InvoiceCollection : ArrayList, ITypedList
    {
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            if (listAccessors != null && listAccessors.Length > 0)
            {
                // Only the last accessor matters. For a path Invoices → Products, the last one is
                // Hoadon.Products, typed ProductCollection, so Sanpham properties come back.
                PropertyDescriptor pd = listAccessors[listAccessors.Length - 1];

                if (pd.PropertyType.Equals(typeof(ProductCollection)))
                    return TypeDescriptor.GetProperties(typeof(Sanpham));
                else if (pd.PropertyType.Equals(typeof(OrderDetailCollection)))
                    return TypeDescriptor.GetProperties(typeof(objGoodsRelateInvoice));
                else if (pd.PropertyType.Equals(typeof(DLienCollection)))
                    return TypeDescriptor.GetProperties(typeof(DLien));

            }
            // Reached with no accessors (the root list) or with any other member type, so the
            // top-level fields are those of Hoadon.
            return TypeDescriptor.GetProperties(typeof(Hoadon));
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return "Invoices";
        }
    }

    public class ProductCollection : ArrayList, ITypedList
    {
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(typeof(Sanpham));
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return "Products";
        }
    }

    public class DLienCollection : ArrayList, ITypedList
    {
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(typeof(DLien));
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return "DLiens";
        }
    }
    public class DLien
    {
        public string SO_LIEN { get; set; }
        public string TEN_LIEN { get; set; }
    }
    public class Sanpham
    {
        private static int nextID;
        /// <summary>
        /// These fields are not set anywhere in the class, so ProductID reads 0 and ProductName
        /// reads null.
        /// </summary>
        private int prodID;
        private string name;
        public int ProductID { get { return prodID; } }
        public string ProductName { get { return name; } }
        OrderDetailCollection orderDetails = new OrderDetailCollection();
        public OrderDetailCollection OrderDetails { get { return orderDetails; } }
    }

    public class OrderDetailCollection : ArrayList, ITypedList
    {
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(typeof(objGoodsRelateInvoice));
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return "OrderDetails";
        }
    }
}
