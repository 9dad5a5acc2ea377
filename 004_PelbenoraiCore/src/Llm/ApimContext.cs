/*
 * Holds two process-wide static settings, a flag defaulting to true and a current user id
 * defaulting to empty, shared by every caller without any locking.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using OpenAI;
using OpenAI.Chat;
using OpenAI.Responses;

namespace Pelbenor.ai.Core.Llm;

public static class ApimContext
{
    public static bool   IsUseApim       { get; set; } = true;
    public static string CurrentUserId   { get; set; } = String.Empty;
}
