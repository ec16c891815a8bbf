using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace SOLTAREL.Interactor.Integration.SdkInterface
{
    public class ResponseHelper
    {
        /// <summary>
        /// Copies the ContextId and Term of the query into the result so the reply can be matched
        /// back to the question it answers.
        /// </summary>
        public static QueryResult CreateQueryResult(Query query)
        {
            var queryResult = new QueryResult();
            queryResult.Query.ContextId = query.ContextId;
            queryResult.Query.Term = query.Term;
            return queryResult;
        }

        /// <summary>
        /// This method fetch all order internal's order services's id, decription
        /// and insert this info into new list.
        /// </summary>
        /// <param name="orderManifest"></param>
        /// <returns>return that new list</returns>
        public static List<MedicalService> GetAllOrderedLocalServices(OrderManifest orderManifest)
        {
            List<MedicalService> medicalServices = new List<MedicalService>();

            var doc = GetInternalMeassage(orderManifest);
            if(doc == null)
            {
                return medicalServices;
            }

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);

            // The prefix "ns" is tied to the namespace of the root element, so the path below
            // works whatever namespace the message declares.
            nsmgr.AddNamespace("ns", doc.DocumentElement.NamespaceURI);

            var list = doc.SelectNodes("/ns:Message/ns:ServReq/ns:ReqInvestigation/ns:Investigation/ns:Id", nsmgr);

            for (int i = 0; i < list.Count ; i++)
            {
                // Every Investigation Id node must have both a V and a DN attribute. Each found
                // service gets an empty id type and an empty short name.
                string id = list[i].Attributes.GetNamedItem("V").Value;
                string description = list[i].Attributes.GetNamedItem("DN").Value;

                medicalServices.Add(new MedicalService(id, "", description, ""));
            }

            return medicalServices;
        }

        /// <summary>
        /// Returns the first message whose status is "internal", ignoring case, that has content
        /// which loads as XML. Returns null if there is none.
        /// </summary>
        private static System.Xml.XmlDocument GetInternalMeassage(OrderManifest orderManifest)
        {
            foreach(var message in orderManifest.Messages)
            {
                if(String.Equals(message.MetaData.Status, "internal", StringComparison.OrdinalIgnoreCase))
                {
                    var doc = OrderManifestHelper.GetMessageContentAsXmlDocument(message);
                    if(doc != null)
                    {
                        return doc;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This method fetch all new in planned order's orderinfo and insert all this in a new list.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static List<OrderInfo> GetAllNewInPlannedOrders(OrderManifest response)
        {
            List<OrderInfo> allPlannedNewOrders = new List<OrderInfo>();

            if (response.Response.PlannedOrders == null || response.Response.PlannedOrders.NewOrders == null)
            {
                return allPlannedNewOrders;
            }

            foreach (var order in response.Response.PlannedOrders.NewOrders)
            {
                allPlannedNewOrders.Add(order.OrderInfo);
            }

            return allPlannedNewOrders;
        }

        /// <summary>
        /// /// This method fetch all moved in planned order's orderinfo and insert all this in a new list.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static List<OrderInfo> GetAllMovedInPlannedOrders(OrderManifest response)
        {
            List<OrderInfo> allMovedOrders = new List<OrderInfo>();

            if (response.Response.PlannedOrders == null || response.Response.PlannedOrders.MovedOrders == null)
            {
                return allMovedOrders;
            }

            foreach (var order in response.Response.PlannedOrders.MovedOrders)
            {
                allMovedOrders.Add(order.OrderInfo);
            }

            return allMovedOrders;
        }

        /// <summary>
        /// /// This method fetch all deleted in planned orders orderinfo and insert all this in a new list.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static List<OrderInfo> GetAllDeletedInPlannedOrders(OrderManifest response)
        {
            List<OrderInfo> allDeletedOrders = new List<OrderInfo>();

            if (response.Response.PlannedOrders == null || response.Response.PlannedOrders.DeletedOrders == null)
            {
                return allDeletedOrders;
            }

            foreach (var order in response.Response.PlannedOrders.DeletedOrders)
            {
                allDeletedOrders.Add(order.OrderInfo);
            }

            return allDeletedOrders;
        }

        /// <summary>
        /// Returns null for a null or empty stream. If parsing throws, the exception is swallowed
        /// and null comes back. Otherwise the query result list is reset to empty, ready to be
        /// filled in.
        /// </summary>
        public static OrderManifest PrepareQueryResponse(Stream requestForInfo)
        {
            if (requestForInfo == null || requestForInfo.Length < 1)
            {
                return null;
            }

            OrderManifest requestForInfoManifest = null;
            try
            {
                requestForInfoManifest = RequestFactory.GetOrderManifest(requestForInfo);
                requestForInfoManifest.Response.QueryResult = new List<QueryResult>();
            }
            catch (Exception)
            {
            }
            return requestForInfoManifest;
        }
    }
}
