using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// Calls of the company's web service at MyStatic_Class._service_url: JSON posted, JSON back.
    /// </summary>
    public class LT_WebService_Access
    {
        public List<BO.LT_User_BO> Get_Lt_User_Info(BO.LT_User_BO bo)
        {
            return Post<List<BO.LT_User_BO>>("api/Get_Lt_User_Info", bo);
        }

        /// <summary>
        /// A failed call comes back as a failed result with the error's message.
        /// </summary>
        public BO.Result_BO Set_Lt_User_Ins_Upd_Del(BO.LT_User_BO bo)
        {
            try
            {
                return Post<BO.Result_BO>("api/Set_Lt_User_Ins_Upd_Del", bo);
            }
            catch (Exception ex)
            {
                return new BO.Result_BO { _Result = false, _Message = ex.Message };
            }
        }

        T Post<T>(string action, object bo)
        {
            using (var client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(bo), Encoding.UTF8, "application/json");
                var response = client.PostAsync(MyStatic_Class._service_url + action, content).Result.EnsureSuccessStatusCode();
                return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
