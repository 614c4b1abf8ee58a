<?xml version="1.0" encoding="utf-8"?>
<!-- The chat window's conversation (051 MessengerUI/ChatDialog): each item's user, time and message (a system item's
     system_user, system_time and system_message, the message in italics); a shared patient's item (study_uid) with the
     Accept and Decline links, which call the window's OnAcceptLinkClicked and OnDeclineLinkClicked with the study UID.
     ChatDialog replaces [backcolor], [forecolor], [fontsize], LR_ACCEPT and LR_DECLINE before it loads the stylesheet. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/conversation">
    <html>
      <body style="background-color: [backcolor]; color: [forecolor]; font-family: Arial; font-size: [fontsize]">
        <xsl:apply-templates select="item"/>
      </body>
    </html>
  </xsl:template>
  <xsl:template match="item">
    <div>
      <b><xsl:value-of select="user | system_user"/></b>
      <xsl:text> </xsl:text>
      <xsl:value-of select="time | system_time"/>
      <xsl:text> </xsl:text>
      <xsl:apply-templates select="message | system_message"/>
      <xsl:if test="study_uid">
        <div>
          <a href="#" onclick="window.external.OnAcceptLinkClicked('{study_uid}'); return false;">LR_ACCEPT</a>
          <xsl:text> </xsl:text>
          <a href="#" onclick="window.external.OnDeclineLinkClicked('{study_uid}'); return false;">LR_DECLINE</a>
        </div>
      </xsl:if>
    </div>
  </xsl:template>
  <xsl:template match="system_message">
    <i><xsl:value-of select="."/></i>
  </xsl:template>
</xsl:stylesheet>
